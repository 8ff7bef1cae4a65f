/*
 * Shows one bin file's name in a list row and, when the row's Enter button is clicked, passes the
 * stored SingleFileInfo to the handlers registered under RequestSinglePathFiles and then
 * CurrentSelect.
 */
using DataSpace;
using UnityEngine;
using UnityEngine.UI;

public class BinDataInfoProperty : MonoBehaviour
{
    public Text text_BinFileName;
    public Button button_Enter;
    string fullPathFileName;
    SingleFileInfo singleFileInfo;
    void Start()
    {

        button_Enter.onClick.RemoveAllListeners();
        button_Enter.onClick.AddListener(() =>
        {
            SingletonManager.Instance.InvokeMethod<object>("RequestSinglePathFiles",singleFileInfo);
            SingletonManager.Instance.InvokeMethod<object>("CurrentSelect",singleFileInfo);
        });
    }
    public void ShowBinFileName(SingleFileInfo singleFile)
    {
        singleFileInfo = singleFile;
        // fileName is a character buffer, so only its first fileNameLen characters are turned into
        // the displayed name.
        fullPathFileName = new string(singleFile.fileName, 0, singleFile.fileNameLen);
        text_BinFileName.text = fullPathFileName;
    }

}

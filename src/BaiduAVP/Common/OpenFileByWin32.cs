using System.Runtime.InteropServices;
using UnityEngine;

namespace BaiduAVP.Common
{
    /// <summary>
    /// Opens a recording through the Win32 file dialog (DialogShow), keeps its path and hands it to
    /// BackData_2D.OnLoadFileData, which requests the folder holding the chosen file, and to PlayerVideo.OnPlayVideo.
    /// </summary>
    public class OpenFileByWin32 : MonoBehaviour
    {
        public string FilePath;

        void Start()
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenFile);
        }

        void OpenFile()
        {
            FileOpenDialog dialog = new FileOpenDialog();
            dialog.lStructSize = Marshal.SizeOf(dialog);
            dialog.lpstrFilter = "bin (*.bin)\0*.bin\0All Files (*.*)\0*.*\0\0";
            dialog.lpstrFile = new string(new char[260]);
            dialog.nMaxFile = dialog.lpstrFile.Length;
            dialog.lpstrTitle = "打开回放数据";
            //OFN_EXPLORER | OFN_FILEMUSTEXIST | OFN_PATHMUSTEXIST | OFN_NOCHANGEDIR
            dialog.Flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
            if (DialogShow.GetOpenFileName(dialog))
            {
                FilePath = dialog.lpstrFile;
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<string>("OnLoadFileData", FilePath);
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OnPlayVideo");
            }
        }
    }
}

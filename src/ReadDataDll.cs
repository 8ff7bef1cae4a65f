/*
 * Starts the native ReadData library and then polls it. Start calls test and initReadData(0) once.
 * A coroutine then calls GetCount(1, 0) every 0.025 seconds, up to 40 times a second, and writes
 * the requested type and ID to the label and the log.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class DllReadData
{
    [DllImport("ReadData")]
    public static extern int initReadData(int status);

    [DllImport("ReadData")]
    public static extern int Close();

    [DllImport("ReadData")]
    public static extern int test();

    [DllImport("ReadData")]
    public static extern int ChangeStatus(int status);

    [DllImport("ReadData")]
    public static extern int ReadLog(string path, int len);

    [DllImport("ReadData")]
    public static extern int GetCount(int type, int id);

    [DllImport("ReadData")]
    public static extern int GetCamImgSize(int camID, int[] size);

    [DllImport("ReadData")]
    public static extern float[] ReadData(int logIndex, int dataindex);
}

public class ReadDataDll : MonoBehaviour
{
    public Text text_log;
    IEnumerator enumerator;

    void Start()
    {
        DllReadData.test();
        Oninitstatus();

        enumerator = GetData();
        StartCoroutine(enumerator);
    }

    System.Collections.IEnumerator GetData()
    {
        // Waits one frame before polling begins.
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(0.025f);
            OnGetCount();
        }
    }

    private void Oninitstatus()
    {
        DllReadData.initReadData(0);
        Debug.Log("初始化.........");
    }

    private void OnChangeStatus()
    {
        // Sends status 3 to the native side.
        DllReadData.ChangeStatus(3);
        Debug.Log("通知底层状态变更");
    }

    private void OnReadLog()
    {
        string charData = "C:/0320Test/20230315105925_RoadTest_01_02";
        // The native call receives the path's character count along with the string.
        int length = charData.Length;
        DllReadData.ReadLog(charData, length);
    }

    private void OnGetCount()
    {
        int type = 1;
        int id = 0;
        DllReadData.GetCount(type, id);
        // The label shows the arguments sent, not GetCount's return value.
        text_log.text = "GetCount-type:" + type.ToString() + "ID:" + id.ToString();
        Debug.Log("GetCount-type:" + type.ToString() + "ID:" + id.ToString());
    }

    private void OnReadData()
    {
        int index = 1;
        int dataindex = 1;
        DllReadData.ReadData(index, dataindex);
    }

    private void OnDisable()
    {
        Debug.Log("关闭！");
    }
}

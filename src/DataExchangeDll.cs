/*
 * Passes a text string, then a 20-slot integer block, to the native DataExchange library and shows
 * part of the block the library hands back. Start writes the string first, writes the block two
 * seconds later and reads it two seconds after that. A coroutine also reads the block every 0.1
 * seconds, and each read replaces readinfo and refreshes the label.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class DataExchangeData
{
    [DllImport("DataExchange")]
    public static extern int WriteChar(string charData, int len);

    [DllImport("DataExchange")]
    public static extern int ReadChar(string charData, int len);

    [DllImport("DataExchange")]
    public static extern int ReadInfo([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] info);

    [DllImport("DataExchange")]
    public static extern int WriteInfo(int[] info);

    [DllImport("DataExchange")]
    public static extern int WriteImage(string img, int len);

    [DllImport("DataExchange")]
    public static extern int ReadImage(string img, int len);

    [DllImport("DataExchange")]
    public static extern int WriteData(float[] data, int len);

    [DllImport("DataExchange")]
    public static extern int ReadFloatData([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] float[] data, int len);
}

public class DataExchangeDll : MonoBehaviour
{
    public Text textlog;

    /// <summary>
    /// Both arrays keep 20 slots, and showlog reads readinfo up to index 9.
    /// </summary>
    int[] info = new int[20];
    int[] readinfo = new int[20];
    int len;

    void Start()
    {
        string charData = "D:/0320Test/20230315105925_RoadTest_01_02";
        // The length sent is the string's character count, and OnWriteinfo later stores the same
        // value in slot 5.
        len = charData.Length;
        DataExchangeData.WriteChar(charData, len);
        Invoke("OnWriteinfo", 2f);
        Invoke("OnReadInfo", 4f);

        StartCoroutine(GetData());
    }

    System.Collections.IEnumerator GetData()
    {
        // Waits one frame before the first read; later reads come every 0.1 seconds.
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            OnReadInfo();
        }
    }

    /// <summary>
    /// 设置共享内存信息
    /// </summary>
    private void OnWriteinfo()
    {
        // A fresh array leaves every slot other than 0, 1, 2 and 5 at zero.
        info = new int[20];
        info[0] = 2;
        info[1] = 0;
        info[2] = 3;
        info[5] = len;
        DataExchangeData.WriteInfo(info);
    }

    /// <summary>
    /// 获取共享内存信息
    /// </summary>
    private void OnReadInfo()
    {
        readinfo = new int[20];
        DataExchangeData.ReadInfo(readinfo);
        showlog();
    }

    private void showlog()
    {
        // Shows slots 0, 6, 8 and 9 joined by colons, so an array that ReadInfo leaves untouched
        // reads 0:0:0:0.
        textlog.text = readinfo[0].ToString() + ":" + readinfo[6].ToString() + ":" + readinfo[8].ToString() + ":" + readinfo[9].ToString();
    }
}

/*
 * Five seconds after start, looks through all running processes for names containing a fixed
 * string and minimizes the top-level window whose title equals that process name, using user32
 * FindWindow and ShowWindow.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class serverProcess : MonoBehaviour
{
    //隐藏窗口
    private const int SW_HIDE = 0;
    //最小化窗口
    private const int SW_MINMIZE = 6;

    [DllImport("user32.dll")]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("user32.dll")]
    static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    // Start is called before the first frame update
    void Start()
    {


        // The 5-second delay gives the target process time to open its window before the search.
        Invoke("MinimizeProcess", 5);

    }


    public void  MinimizeProcess()
    {
        foreach (Process p in Process.GetProcesses())
        { 
            // Every process name is logged, not only the matches.
            Debug.Log(p.ProcessName);

            //这里需要寻找的进程名为NLClientApp
            if (p.ProcessName.Contains( "NLClientApp"))
            {
                Debug.Log(p.ProcessName);

                // FindWindow matches the window title exactly to the process name. It returns zero
                // when no such window exists, which the else branch logs.
                IntPtr ptr = FindWindow(null, p.ProcessName);
                ShowWindow(ptr, SW_MINMIZE);
                
                if (ptr != System.IntPtr.Zero)
                {
                    ShowWindow(ptr, SW_MINMIZE);
                    Debug.Log(p.ProcessName);
                }
                else
                {
                    Debug.Log("没有窗口");
                }
            }
        }
    }
}

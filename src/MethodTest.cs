/*
 * Registers a handler with SingletonManager that runs any broadcast Action and logs, through
 * Stopwatch, how many milliseconds it took.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Object = System.Object;


public class MethodTest : MonoBehaviour
{
    void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<Action>(FunctionInvokTime);
    }

    void FunctionInvokTime(Action A)
    {
        Stopwatch sw = Stopwatch.StartNew();
        A();
        sw.Stop();
        UnityEngine.Debug.Log(sw.Elapsed.TotalMilliseconds);
    }
}

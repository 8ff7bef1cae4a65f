/*
 * Reads snspos.txt from the streaming assets folder through UnityWebRequest, then runs the given
 * callback whether the read succeeded or failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class InitLoadDATA : MonoBehaviour
{
    void Start()
    {
    }

    private IEnumerator LoadIP(Action A)
    {
        string filePath = Application.streamingAssetsPath + "/snspos.txt"; //相对路径的创建！！！！！！
        string result = "";
        UnityWebRequest WWWrequest = UnityWebRequest.Get(filePath);
        yield return WWWrequest.SendWebRequest();
        if (WWWrequest.result == UnityWebRequest.Result.Success)
        {
            result = WWWrequest.downloadHandler.text;
        }
        else
        {
            Debug.Log("load error");
        }

        // The request is disposed before the callback runs, so it is released on either outcome.
        WWWrequest.Dispose();
        A?.Invoke();
        yield return 0;
    }
}

/*
 * Chooses the network transport at start. It reads the network file from streaming assets, stores
 * its network value in ManageData.networkMode, then enables either the zmq object or the udp
 * object. The callback runs after a failed read as well, in which case the mode already held in
 * ManageData decides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class LoadConfig : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject zmq;
    public GameObject udp;
    void Start()
    {
        StartCoroutine(LoadNetworkMode(SwitchNetWork));
    }

    void SwitchNetWork()
    {
        // Mode 1 enables udp; 0 and any other value enable zmq.
        switch (Singleton<ManageData>.instance.networkMode)
        {
            case 0:
                zmq.SetActive(true);
                udp.SetActive(false);
                break;
            case 1:
                udp.SetActive(true);
                zmq.SetActive(false);
                break;
            default:
                zmq.SetActive(true);
                udp.SetActive(false);
                break;
                
        }
    }
    

    private IEnumerator LoadNetworkMode(Action A)
    {
        string filePath = Application.streamingAssetsPath + "/network"; //相对路径的创建！！！！！！
        string result = "";
        UnityWebRequest WWWrequest = UnityWebRequest.Get(filePath);
        yield return WWWrequest.SendWebRequest();
        if (WWWrequest.result == UnityWebRequest.Result.Success)
        {
            // The file holds JSON members without the enclosing braces, so they are added before
            // parsing; "network": 1 becomes {"network": 1}.
            result ="{"+WWWrequest.downloadHandler.text+"}" ;         
        }
        else
        {
            Debug.Log("load error");
        }

        if (!string.IsNullOrEmpty(result))
        {
            // Parse errors are not caught, so a malformed file stops the coroutine before the
            // callback runs.
            JObject json = JObject.Parse(result);
            //switch network config success
            Singleton<ManageData>.instance.networkMode = (int)json["network"];
        }
        WWWrequest.Dispose();  
        A?.Invoke();
        yield return 0;
    }
}

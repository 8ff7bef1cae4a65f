/*
 * On start, downloads a texture from a fixed file URL with UnityWebRequestTexture and shows it in
 * rawImage, logging an error on failure. LoadData is a separate coroutine that requests a fixed
 * text file and then runs its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class load : MonoBehaviour
{
    public RawImage rawImage;


    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DownloadImage("file://203.0.113.10/Public/back_L.png"));
    }

    IEnumerator LoadData(System.Action A)
    {

        string url = "file://fileserver.example/Public/01_Testdata/tmp/8845E525-9978-438d-AF4D-94FD82AD2B4A.txt";
        string str = "";
        UnityWebRequest WWWrequest = UnityWebRequest.Get(url);
        yield return WWWrequest.SendWebRequest();
        if (WWWrequest.result == UnityWebRequest.Result.Success)
        {
            Debug.Log(str);


        }
        else
        {
            Debug.Log("load error");
        }
        // The callback runs on success and failure alike.
        A?.Invoke();


        yield return 0;
    }

    IEnumerator DownloadImage(string url)
    {
        // The using declaration disposes the request when the coroutine ends, on either branch.
        using var www = UnityWebRequestTexture.GetTexture(url);
        yield return www.SendWebRequest();
        if (www.result == UnityWebRequest.Result.Success)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(www);
            rawImage.texture = texture;
        }
        else
        {
            Debug.Log("load error");
        }

    }
}

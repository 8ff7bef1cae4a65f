/*
 * Shows camera frames from ManageData on a UI Image. Open and close handlers attached to
 * SingletonManager invoke subscriberActionEvent with the image subscribe or unsubscribe topic,
 * then start or stop the polling coroutine. Every 25 ms the coroutine loads the latest raw bytes
 * into one reused RGB24 texture and wraps it in a new sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Feature_ImageFrame : MonoBehaviour
{
    //加载出来的图片流数据
    private byte[] bytes; 
    public Image rawImage;
    private Sprite sprite;
    
    private IEnumerator enumerator;
    void Start()
    {
        enumerator = GetBytesToImage();
        SingletonManager.Instance.AttachMethod(Open_ImageFrame);
        SingletonManager.Instance.AttachMethod(Close_ImageFrame);

        // Invoked by name, first after 1 s and then every 60 s, so renaming ClearGC means changing
        // this string.
        InvokeRepeating("ClearGC",1f,60f);
    }
    
    void Open_ImageFrame()
    {
        SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",SubscriberTopicType.sub_S2C_ResponseFramesImage);
        if(enumerator!=null) StopCoroutine(enumerator);
        StartCoroutine(enumerator);

        Debug.Log("开启图像");
    }

    void Close_ImageFrame()
    {
        SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",SubscriberTopicType.unsub_S2C_ResponseFramesImage);
        StopCoroutine(enumerator);
        
        Debug.Log("关闭图像");
    }
    
    IEnumerator GetBytesToImage()
    {
        rawImage.color = Color.white;
        Vector2 point = new Vector2(0.5f, 0.5f);
        // The size is fixed at the first run; LoadRawTextureData expects width × height × 3 bytes,
        // for example 921600 for 640 × 480.
        var texture = new Texture2D(ManageData.instance._cameraWidth, ManageData.instance._cameraHeight,
            TextureFormat.RGB24, false, false);
        while (true)
        {
            yield return new WaitForSeconds(0.025f);
            if (ManageData.instance._cameraImageData != null)
            {
                if (!rawImage.gameObject.activeInHierarchy)
                {
                    rawImage.gameObject.SetActive(true);
                }
            
                bytes = ManageData.instance._cameraImageData;
                if (bytes != null)
                {
                    texture.LoadRawTextureData(bytes);
                    texture.Apply();
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), point);
                    rawImage.sprite = sprite;
                }
            }
        }
    }

    void ClearGC()
    {
        Resources.UnloadUnusedAssets();
    }
}

/*
 * Loads the car model from an asset bundle in streaming assets at start. On success it hides
 * _gameObjectCar and instantiates the bundle's carbodyobj prefab; on failure it only logs, and
 * _gameObjectCar stays shown.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Networking;

public class LoadAB : MonoBehaviour
{
    [Header("车身Obj")] public GameObject _gameObjectCar;

    void Start()
    {
        StartCoroutine(loadassetAB());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator loadassetAB()
    {
        var path = Application.streamingAssetsPath + "/CarObject/carbodyobj.ab";
        // The request's handler decodes the bundle, which DownloadHandlerAssetBundle.GetContent
        // then returns.
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(path);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            var ab = DownloadHandlerAssetBundle.GetContent(request);
            var obj = ab.LoadAsset<GameObject>("carbodyobj");
            _gameObjectCar.SetActive(false);
            Instantiate(obj);
            Debug.Log(string.Format("车模加载进度....{0}%", request.uploadProgress * 100));
        }
        else
        {
            Debug.Log(string.Format("车模加载失败...."));
        }
    }
}

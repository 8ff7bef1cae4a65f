/*
 * Polls the shared road-boundary image bytes every 0.02 s and decodes them into one reused
 * texture. That texture is shown both as a UI sprite and on roadBoundOBJ's material. The object
 * stays hidden until the first non-null bytes arrive. A repeating invoke unloads unused assets
 * every 60 s.
 */
using DataSpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeatureSimBound : MonoBehaviour
{
    byte[] bytes;

    Sprite sprite;

    public Image rawImage;

    public GameObject roadBoundOBJ;

    void Start()
    {
        roadBoundOBJ.SetActive(false);
        // First call after 1 s, then every 60 s; each loop pass creates a new Sprite, and older
        // ones become unused assets for this unload.
        InvokeRepeating("ClearGC", 1, 60);

        StartCoroutine(GetBytesToImage());
    }
    IEnumerator GetBytesToImage()
    {
        // Pivot at the sprite's centre.
        Vector2 point = new Vector2(0.5f, 0.5f);

        // The same texture is reloaded on every pass; LoadImage resizes it to the decoded image,
        // so 256×256 is only its starting size.
        Texture2D texture = new Texture2D(256, 256, TextureFormat.RGB24, false, false);

        while(true)
        {
            yield return new WaitForSeconds(0.02f);

            if (Singleton<ManageData>.instance._roadBoundData != null)
            {
                if (!roadBoundOBJ.activeInHierarchy)
                {
                    roadBoundOBJ.SetActive(true);
                }
                bytes = Singleton<ManageData>.instance._roadBoundData;

                if (bytes != null)
                {
                    //加载图（BMP/PNG格式）
                    UnityEngine.ImageConversion.LoadImage(texture, bytes);

                    texture.Apply();//若MipMaps属性勾选，则调用Apply()处理纹理

                    //精灵化(参数为：纹理，指定图片Rect，并计算锚点)
                    sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), point);

                    rawImage.sprite = sprite;

                    roadBoundOBJ.GetComponent<MeshRenderer>().material.SetTexture("_BaseColor", texture);
                }
            }
        }       
    }
    
    private void ClearGC()
    {
        Resources.UnloadUnusedAssets();
    }
}

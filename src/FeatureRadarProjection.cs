/*
 * Pools 2048 UI point markers under contentObj. After a 0.5 s delay, and then every 0.02 s, it
 * projects the shared point cloud through the radar camera into a 640×480 image space and places
 * one marker per point. Markers are reused by index: the first count markers are moved and shown.
 * Markers left over from a larger earlier frame are hidden, up to tempCount, the largest count
 * seen so far.
 */
using DataSpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FeatureRadarProjection : MonoBehaviour
{
    public Transform contentObj;
    public GameObject prefabPoint;
    public Camera _cameraRadarProjection;
    /// <summary>
    /// Fixed pool filled once in Start; its size caps how many points a frame can show.
    /// </summary>
    private List<GameObject> allPoints = new List<GameObject>();
    private int count;
    /// <summary>
    /// High-water mark of shown markers. It is never lowered, so HidePoint reaches every index that
    /// may still be active.
    /// </summary>
    private int tempCount;

    private void Start()
    {
        for (int i = 0; i < 2048; i++)
        {
            GameObject newpoint = Instantiate(prefabPoint, contentObj);
            newpoint.SetActive(false);
            allPoints.Add(newpoint);
        }
        StartCoroutine(ShowRadarProjection());
    }
    private IEnumerator ShowRadarProjection()
    {
        DataFrame dataFrame = new DataFrame();
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            dataFrame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
            count = Mathf.Min(dataFrame.pointcloudlength, allPoints.Count); // a frame of more points shows the first 2048
            // When the count rises no hiding is needed, because every lower index is about to be
            // shown; when it falls, e.g. from a peak of 10 to 6, markers 6 to 9 are hidden.
            if (tempCount < count)
            {
                tempCount = count;
            }
            else
            {
                HidePoint(count);
            }
            for (int i = 0; i < count; i++)
            {
                // Sensor axes are remapped for Unity: X is negated, Z becomes up and Y is negated
                // into depth.
                var position = _cameraRadarProjection.WorldToScreenPoint(new Vector3(-1f * dataFrame.pointClouds[i].X, 1f * dataFrame.pointClouds[i].Z, -1f * dataFrame.pointClouds[i].Y));

                // The screen position is normalised to 0–1 and rescaled; e.g. a point at
                // mid-screen gives ratioX 0.5, imageX 320, and a local x of -320 after the 640
                // shift below.
                float ratioX = position.x / Screen.width;
                float ratioY = position.y / Screen.height;
                float imageX = ratioX * 640f;
                float imageY = ratioY * 480f;

                allPoints[i].GetComponent<RectTransform>().localPosition = new Vector3(imageX - 640f, imageY);

                allPoints[i].SetActive(true);

            }
        }
    }

    private void HidePoint(int startIndex)
    {
        for (int i = startIndex; i < tempCount; i++)
        {
            allPoints[i].SetActive(false);
        }
    }
}

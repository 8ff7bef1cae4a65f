/*
 * Draws the drivable free-space area as a fan of line objects, each running from the first
 * free-space point to another point. One coroutine first builds a fixed pool of hidden line
 * instances. Then, every 0.03 s, it reads the shared free-space data from ManageData, places and
 * shows one line per point, and hides lines left over from larger frames. The open and close
 * handlers registered with SingletonManager start and stop that single coroutine object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

public class FreespaceExampleClass : MonoBehaviour
{
    private DataSpace.FreeSpaceData spaceData;

    private Vector3[] points;
    [Header("lins父对象")] public Transform linesParentObj;

    private List<FreeSpace_LineProperty> tempALLFreespaceLine = new List<FreeSpace_LineProperty>();
    public GameObject linesPrefab;
    int len;
    int lentemp;

    private IEnumerator enumerator;

    void Start()
    {
        // Created once here so that the open and close handlers act on the same coroutine
        // instance.
        enumerator = DrawFreespaceLine();

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenFreespaceArea);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseFreespaceArea);
    }

    void OpenFreespaceArea()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }

        // The same enumerator is reused, so a restart resumes its polling loop instead of building
        // the pool again.
        StartCoroutine(enumerator);
    }

    void CloseFreespaceArea()
    {
        StopCoroutine(enumerator);
        // Hides every pooled line from index 0 up to the highest count drawn so far.
        Hidelines(0);
    }

    private IEnumerator DrawFreespaceLine()
    {
        yield return null;
        //初始化
        for (int i = 0; i < 1553; i++)
        {
            GameObject go = Instantiate(linesPrefab, linesParentObj);
            tempALLFreespaceLine.Add(go.GetComponent<FreeSpace_LineProperty>());
            go.gameObject.SetActive(false);
        }

        while (true)
        {
            yield return new WaitForSeconds(.03f);

            linesParentObj.gameObject.SetActive(true);
            if (Singleton<ManageData>.instance._freeSpaceData.freeSpace != null)
            {
                spaceData = Singleton<ManageData>.instance._freeSpaceData;

                len = spaceData.num;
                if (lentemp < len)
                {
                    lentemp = len;
                }
                else
                {
                    //隐藏
                    Hidelines(len);
                }

                if (len > 0)
                {
                    if (!linesParentObj.gameObject.activeInHierarchy)
                    {
                        linesParentObj.gameObject.SetActive(true);
                    }

                    points = new Vector3[len];
                    for (int i = 0; i < len; i++)
                    {
                        // Both coordinates are negated and Y is mapped onto Z, which places the
                        // point on the ground plane.
                        points[i] = new Vector3(-1 * spaceData.freeSpace[i].X, 0, -1 * spaceData.freeSpace[i].Y);
                        // Every line starts at points[0], which gives a fan from the first point
                        // to each other point.
                        tempALLFreespaceLine[i].Drawline(points[0], points[i]);

                        tempALLFreespaceLine[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (linesParentObj.gameObject.activeInHierarchy)
                {
                    linesParentObj.gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// Converts an angle in degrees and a distance into a point just above the ground; the 90°
    /// shift puts angle 0 on +Z, so angle 0 with dis 5 gives (0, 0.01, 5).
    /// </summary>
    private Vector3 GetPos(float angle, float dis)
    {
        float x = Mathf.Cos((angle + 90) * Mathf.PI / 180) * dis;
        float z = Mathf.Sin((angle + 90) * Mathf.PI / 180) * dis;
        return new Vector3(x, 0.01f, z);
    }


    /// <summary>
    /// 优化
    /// </summary>
    private void Hidelines(int index)
    {
        // Hides lines from index up to lentemp; lines beyond that maximum were never activated in
        // the drawing loop.
        for (int i = index; i < lentemp; i++)
        {
            tempALLFreespaceLine[i].gameObject.SetActive(false);
        }
    }
}

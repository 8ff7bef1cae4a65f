/*
 * Keeps a pool of tracking-box objects under a parent and, once opened, refreshes them about every
 * 0.02 seconds from the latest frame data. Start builds the coroutine and registers the open and
 * close methods with the singleton manager. Opening restarts the coroutine, and closing stops it
 * and hides the pooled boxes. Each tick raises the static event and reads the box count from the
 * frame data. It then shows and places that many pooled boxes, and hides those above the count
 * left from earlier ticks.
 */
using DataSpace;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Feature_LableTrackingBox : MonoBehaviour
{
    public GameObject TrackingBoxParentObj;
    public GameObject TrackingBoxPrefab;

    /// <summary>
    /// One coroutine instance is shared by open and close. Starting it again resumes after its last
    /// yield, so the pool setup does not run again.
    /// </summary>
    private IEnumerator enumerator;
    private int boxlenght;
    /// <summary>
    /// Holds the highest box count seen so far, which is how far hiding must walk.
    /// </summary>
    private int tempboxlenght;

    private List<LabelTrackBoxProperty> tempAllTrackingBox = new List<LabelTrackBoxProperty>();

    public delegate void CallBackTrackingBox();
    public static event CallBackTrackingBox OnCallBackTrackingBox;

    // Start is called before the first frame update
    void Start()
    {
        enumerator = Feature_DrawTrackingbox();

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenTrackingBoxTest);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseTrackingBoxTest);
    }


    private void OpenTrackingBoxTest()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }

        StartCoroutine(enumerator);

        Debug.Log("开始TrackingBoxTest");
    }

    private void CloseTrackingBoxTest()

    {
        StopCoroutine(enumerator);

        // Passing 0 hides every box up to the highest count seen.
        HideTrackingBoxObj(0);
        Debug.Log("关闭TrackingBoxTest");
    }

    IEnumerator Feature_DrawTrackingbox()

    {
        // The 500-box pool is built only when the parent has no children. The loop below indexes
        // this list, so the count must stay within it.
        if (TrackingBoxParentObj.transform.childCount == 0)
        {
            for (int i = 0; i < 500; i++)
            {
                GameObject obj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                tempAllTrackingBox.Add(obj.GetComponent<LabelTrackBoxProperty>());
                obj.SetActive(false);
            }
        }

        while (true)

        {
            yield return new WaitForSeconds(0.02f);

            if (OnCallBackTrackingBox != null)
            {
                OnCallBackTrackingBox();
            }

            boxlenght = ManageData.instance._responseFramesData.dataFrame.tboxlength[0];
            // For example, with a highest count of 7 and a current count of 3, the else branch
            // hides boxes 3 to 6.
            if (tempboxlenght < boxlenght)
            {
                tempboxlenght = boxlenght;
            }
            else
            {
                HideTrackingBoxObj(boxlenght);
            }

            if (boxlenght > 0)
            {
                if (!TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(true);
                }

                for (int i = 0; i < boxlenght; i++)
                {
                    tempAllTrackingBox[i].ShowLabelTrackBox(ManageData.instance._responseFramesData.dataFrame.AlltrackingBoxes[0].trackingBoxes[i]);
                    tempAllTrackingBox[i].gameObject.SetActive(true);
                }


            }
            else
            {
                if (TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(false);
                }
            }

        }

    }

    private void HideTrackingBoxObj(int startindex)
    {
        for (int i = startindex; i < tempboxlenght; i++)
        {
            tempAllTrackingBox[i].gameObject.SetActive(false);
        }
    }
}

/*
 * Every 0.02 s, mirrors the shared frame's tracking boxes onto a pool of SimTrackBoxProperty
 * objects, updating and showing entry i for box i. tempboxlenght keeps the largest box count seen.
 * Entries from the current count up to that mark are hidden, so boxes that leave the frame
 * disappear. A null box list leaves the previous list in use.
 */
using DataSpace;
using Google.Protobuf.Collections;
using Simulation.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeatureTrackBox : MonoBehaviour
{
    public GameObject TrackingBoxParentObj;
    public GameObject TrackingBoxPrefab;
    /// <summary>
    /// Pool built once in the coroutine when the parent has no children; it has no growth step, so
    /// it holds the 100 entries made there.
    /// </summary>
    List<SimTrackBoxProperty> tempAllTrackingBox = new List<SimTrackBoxProperty>();
    int boxlenght;
    int tempboxlenght;
    void Start()
    {
        StartCoroutine(Feature_DrawTrackingbox());
    }

    IEnumerator Feature_DrawTrackingbox()
    {
        RepeatedField<TrackBox> allTrackBox = new RepeatedField<TrackBox>();

        if (TrackingBoxParentObj.transform.childCount == 0)
        {
            for (int i = 0; i < 100; i++)
            {
                GameObject newTrackbox = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);

                tempAllTrackingBox.Add(newTrackbox.GetComponent<SimTrackBoxProperty>());

                newTrackbox.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            if (Singleton<ManageData>.instance._frameData.TrackBoxs != null)
            {
                allTrackBox = Singleton<ManageData>.instance._frameData.TrackBoxs;
            }

            boxlenght = allTrackBox.Count;

            // Example: with a peak of 12 and 7 boxes now, entries 7 to 11 are hidden. A rising
            // count needs no hiding, because every lower index is about to be shown.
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
                for (int i = 0; i < boxlenght; i++)
                {
                    tempAllTrackingBox[i].UpdateTrackBox(allTrackBox[i]);

                    tempAllTrackingBox[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // With no boxes, every entry up to the high-water mark is hidden, the same range
                // the call above covers for a count of zero.
                HideTrackingBoxObj(0);
            }
        }
    }

    /// <summary>
    /// Hides entries from startindex up to tempboxlenght.
    /// </summary>
    void HideTrackingBoxObj(int startindex)
    {
        for (int i = startindex; i < tempboxlenght; i++)
        {
            tempAllTrackingBox[i].gameObject.SetActive(false);
        }
    }
}

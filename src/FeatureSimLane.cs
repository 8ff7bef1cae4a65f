/*
 * Draws lane lines from the shared frame data every 0.02 s using a pool of SimLaneProPerty
 * objects, and shows the frame's speed in a text field. Each lane's points are copied into a
 * Vector2 list and handed, with the lane type, to the pooled line at the same index. The pool
 * grows when a frame has more lanes than it holds. Lines above the current count, up to the
 * highest count seen, are hidden. The whole parent is hidden when a frame has no lanes.
 */
using DataSpace;
using Google.Protobuf.Collections;
using Simulation.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeatureSimLane : MonoBehaviour
{
    public GameObject linePrefab;

    public GameObject lineParentOBJ;
    /// <summary>
    /// Indexed like the frame's lane list, so element i always draws lane i.
    /// </summary>
    List<SimLaneProPerty> tempSimLaneProPerties = new List<SimLaneProPerty>();

    List<Vector2> lanePos = new List<Vector2>();

    /// <summary>
    /// Both lists are cleared for each lane; resultLanePos is also the list MergePoints appends to.
    /// </summary>
    List<Vector2> tempresultLanePos = new List<Vector2>();
    List<Vector2> resultLanePos = new List<Vector2>();

    /// <summary>
    /// Distance at or under which MergePoints averages two points.
    /// </summary>
    public float mergeDis = 15.0f;
    /// <summary>
    /// laneLen is this frame's lane count; tempLaneLen is the highest count seen and bounds the
    /// hiding range.
    /// </summary>
    int laneLen;
    int tempLaneLen;

    [Header("Speed")]
    public Text text_Speed;
    void Start()
    {
        StartCoroutine(Feature_DrawLane());
    }

    IEnumerator Feature_DrawLane()
    {
        RepeatedField<Lane> allLanes = new RepeatedField<Lane>();

        // The initial 150 lines are made only when the parent is empty; otherwise the pool starts
        // empty and the growth step below creates lines as needed.
        if (lineParentOBJ.transform.childCount == 0)
        {
            for (int i = 0; i < 150; i++)
            {
                GameObject newlinePRE = Instantiate(linePrefab, lineParentOBJ.transform);

                tempSimLaneProPerties.Add(newlinePRE.GetComponent<SimLaneProPerty>());

                newlinePRE.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(0.02f);

            // When Lans is null the previous lane list and speed are kept, so the last lanes stay
            // drawn.
            if (Singleton<ManageData>.instance._frameData.Lans != null)
            {

                allLanes = Singleton<ManageData>.instance._frameData.Lans;

                ///更新速度
                text_Speed.text = string.Format("{0}", Singleton<ManageData>.instance._frameData.Speed);

            }


            laneLen = allLanes.Count;

            // Keeps the pool at least laneLen long so the indexing below stays in range; e.g. 160
            // lanes with 150 pooled adds 10 hidden lines.
            if (laneLen > tempSimLaneProPerties.Count)
            {
                int diff = laneLen - tempSimLaneProPerties.Count;

                for (int i = 0; i < diff; i++)
                {
                    GameObject newlinePRE = Instantiate(linePrefab, lineParentOBJ.transform);

                    tempSimLaneProPerties.Add(newlinePRE.GetComponent<SimLaneProPerty>());

                    newlinePRE.SetActive(false);
                }

            }

            if (tempLaneLen < laneLen)
            {
                tempLaneLen = laneLen;
            }
            else
            {
                HideLanesObj(laneLen);
            }

            if (laneLen > 0)
            {
                if (!lineParentOBJ.activeInHierarchy)
                {
                    lineParentOBJ.SetActive(true);
                }

                for (int i = 0; i < laneLen; i++)
                {

                    lanePos.Clear();

                    resultLanePos.Clear();

                    tempresultLanePos.Clear();

                    // A lane with no points is neither updated nor activated, so its pooled line
                    // keeps whatever state earlier frames left.
                    if (allLanes[i].Points.Count > 0)
                    {

                        foreach (var item in allLanes[i].Points)
                        {
                            Vector2 vector2 = new Vector2(item.X, item.Y);

                            lanePos.Add(vector2);
                        }

                        tempSimLaneProPerties[i].UpdateSimLane(lanePos, allLanes[i].Type);

                        tempSimLaneProPerties[i].gameObject.SetActive(true);

                    }

                }
            }
            else
            {
                if (lineParentOBJ.activeInHierarchy)
                {
                    lineParentOBJ.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Compares every pair (i, j &gt; i) and adds the midpoint of each pair within mergeDis to
    /// resultLanePos, so a point can contribute to several midpoints. E.g. (0,0), (10,0) and (30,0)
    /// with mergeDis 15 yield only (5,0).
    /// </summary>
    void MergePoints(List<Vector2> vector2s)
    {
        for (int i = 0; i < vector2s.Count; i++)
        {
            for (int j = i + 1; j < vector2s.Count; j++)
            {
                if (Vector2.Distance(vector2s[i], vector2s[j]) <= mergeDis)
                {
                    resultLanePos.Add((vector2s[i] + vector2s[j]) / 2);

                }
            }
        }
    }

    /// <summary>
    /// Hides pooled lines from startindex up to tempLaneLen, the highest lane count seen.
    /// </summary>
    void HideLanesObj(int startindex)
    {
        for (int i = startindex; i < tempLaneLen; i++)
        {
            tempSimLaneProPerties[i].gameObject.SetActive(false);
        }
    }
}

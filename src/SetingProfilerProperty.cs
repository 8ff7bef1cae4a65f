/*
 * Plots the point count of recent frames as a line graph built from 300 pooled line segments.
 * Start creates the segments and adds 300 evenly spaced slots to ManageData._queuePointTest. A
 * coroutine then samples the current frame every 0.02 seconds into a local queue capped at 300
 * entries. On each tick it copies the queue oldest-first into the shared slots, keeping each
 * slot's x position, draws a segment between each pair of neighbouring slots and shows the frame
 * range in text_FrameIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetingProfilerProperty : UIDrag
{
    [Header("line")]
    public GameObject line;
    public GameObject linePrefabParentOBJ;
    ManageData.PointTest? previous;
    public Text text_FrameIndex;
    List<LineProperty> lineProperties=new List<LineProperty>();

    Queue<ManageData.PointTest> queuePoints = new Queue<ManageData.PointTest>();
    int countindex=-1;
    int index = -1;
    IEnumerator enumerator;
    private  void OnEnable()
    {
        // Disabling the object stops its coroutines, and restarting the same enumerator resumes
        // the loop with its counters intact. Before Start has run, the enumerator is null and
        // nothing happens.
        if(enumerator!=null)
        {
            StopCoroutine(enumerator);
            StartCoroutine(enumerator);

        }
    }
    // Start is called before the first frame update
    void Start()
    {
        InitLines();
        enumerator = UpdateProfiler();
        StartCoroutine(enumerator);
    }
    void InitLines()
    {
        float width=this.transform.GetComponent<RectTransform>().sizeDelta.x;
        Debug.Log(width);
        for (int i = 0; i < 300; i++)
        {
            GameObject tmp = Instantiate(line,linePrefabParentOBJ.transform);
            tmp.SetActive(false);
            lineProperties.Add(tmp.GetComponent<LineProperty>());
                ManageData.PointTest pointTest = new ManageData.PointTest();
                // Slots are spread across the panel's width: with a width of 600, slot i gets x =
                // 2i, running from 0 to 598.
                pointTest.pixelPos = (int)(i*(width/300.0f));
                Singleton<ManageData>.instance._queuePointTest.Add(pointTest);
        }
    }
    IEnumerator UpdateProfiler()
    {     
        while(true)
        {
            yield return new WaitForSeconds(0.02f);
            if(this.gameObject.activeInHierarchy)
           {

                countindex  += 1;

         
                    //归零
                    if (countindex >= 300)
                    {
                        // From the 301st tick on, the oldest sample is dropped before the new one
                        // is added, so the queue holds at most 300 samples.
                        queuePoints.Dequeue();
                    }

                        int frameId = Singleton<ManageData>.instance._responseFramesData.dataFrame.id;
                        int pointCount = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointcloudlength;
                        ManageData.PointTest tmpTest = new ManageData.PointTest
                        {
                            pixelPos = frameId,
                            frameIndex = frameId,
                            pointCount = pointCount
                        };
                        queuePoints.Enqueue(tmpTest);

                    index = -1;
                   
                    foreach (ManageData.PointTest point in queuePoints)
                    {
                        index += 1;

                        ManageData.PointTest frameOb = Singleton<ManageData>.instance._queuePointTest[index];
                        frameOb.pointCount = point.pointCount;
                        frameOb.frameIndex = point.frameIndex;
                        // PointTest is a value type, so frameOb is a copy and must be stored back
                        // for the change to reach the list.
                        Singleton<ManageData>.instance._queuePointTest[index] = frameOb;
                    }



                    //绘制
                    for (int i = 0; i < Singleton<ManageData>.instance._queuePointTest.Count - 1; i++)
                    {
                        // The height is the point count divided by 10, so 450 points gives a
                        // height of 45.
                        float x = Singleton<ManageData>.instance._queuePointTest[i].pixelPos; float y = Singleton<ManageData>.instance._queuePointTest[i].pointCount / 10;
                        float x1 = Singleton<ManageData>.instance._queuePointTest[i+1].pixelPos; float y1 = Singleton<ManageData>.instance._queuePointTest[i+1].pointCount / 10;
                        lineProperties[i].UpdateDrawLine(new Vector2(x, y), new Vector2(x1, y1));
                        lineProperties[i].gameObject.SetActive(true);
                    }


                    // After the copy loop, index points to the last filled slot, so the label
                    // shows slot 1's frame against the newest frame.
                    text_FrameIndex.text = string.Format("Frame:{0} / {1}", Singleton<ManageData>.instance._queuePointTest[1].frameIndex, Singleton<ManageData>.instance._queuePointTest[index].frameIndex );
           }
    }
    }
}

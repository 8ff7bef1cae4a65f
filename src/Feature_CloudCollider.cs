/*
 * Lets the user pick points of the current frame through physics by placing pooled collider
 * objects on them. After one second a coroutine builds a pool of Count inactive objects, then
 * checks isSelect every frame. When the flag is set, it reads the frame under
 * ManageData._lookObject and activates a collider for each point that passes all seven display
 * filters. It fills that collider's ColliderBox_Property with the point and its index, deactivates
 * the rest and clears the flag. OnSelectPointCloud and the handler registered with
 * SingletonManager raise the flag only while single-frame display is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataSpace;

public class Feature_CloudCollider : MonoBehaviour
{
    [Header("Collider父对象")]
    public Transform transformColliderOBJ;
    public GameObject prefab;
    /// <summary>
    /// Pool size; collider i serves point i of the frame, so points at index Count and above get
    /// none.
    /// </summary>
    public int Count = 5000;
    List<GameObject> ALLCollider = new List<GameObject>();
    public bool isSelect = false;
    public GameObject testBoxObj;
    private DataFrame dataFrame;
    /// <summary>
    /// Results of the filter checks for the current point; a point is shown only when all seven are
    /// true.
    /// </summary>
    bool isxyz;
    bool isotherAttribute;
    bool ispeak;
    bool ismotionstatus;
    bool isbandwidthMode;
    bool issensorID;
    bool isdpl;

    void Start()
    {
        StartCoroutine(CreatPointCollider());
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OnOpenPointisSelect);
    }
    System.Collections.IEnumerator CreatPointCollider()
    {
        Vector3 point;
        /// 创建所有点云碰撞盒
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < Count; i++)
        {
            // Each collider is a child of transformColliderOBJ, is named by its index and starts
            // hidden.
            GameObject go = Instantiate(prefab, transformColliderOBJ);
            go.name = i.ToString();
            go.SetActive(false);
            ALLCollider.Add(go);
        }
        while (true)
        {
            yield return null;
            if (isSelect)
            {
                lock (Singleton<ManageData>.instance._lookObject)
                {
                    // Only this read is done under the lock; the loop below uses the frame it got.
                    dataFrame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
                }
                // A frame of more points than colliders (Count) places those it has colliders for.
                for (int i = 0; i < Mathf.Min(dataFrame.pointcloudlength, ALLCollider.Count); i++)
                {
                    // Checks the point's position against the X, Y and Z limits in ManageData.
                    isxyz = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                         Singleton<ManageData>.instance.pointcloud_X_min,
                         Singleton<ManageData>.instance.pointcloud_X_max,
                         Singleton<ManageData>.instance.pointcloud_Y_min,
                         Singleton<ManageData>.instance.pointcloud_Y_max,
                         Singleton<ManageData>.instance.pointcloud_Z_min,
                         Singleton<ManageData>.instance.pointcloud_Z_max);
                    // Range, azimuth, elevation, SNR and RCS limits.
                    isotherAttribute = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                        Singleton<ManageData>.instance.pointcloud_rng_m_min, Singleton<ManageData>.instance.pointcloud_rng_max,
                        Singleton<ManageData>.instance.pointcloud_azi_deg_min, Singleton<ManageData>.instance.pointcloud_azi_deg_max,
                        Singleton<ManageData>.instance.pointcloud_ele_deg_min, Singleton<ManageData>.instance.pointcloud_ele_deg_max,
                        Singleton<ManageData>.instance.pointcloud_SNR_dB_min, Singleton<ManageData>.instance.pointcloud_SNR_dB_max,
                        Singleton<ManageData>.instance.pointcloud_RCS_dBsm_min, Singleton<ManageData>.instance.pointcloud_RCS_dBsm_max);
                    // The two dpl min/max pairs.
                    isdpl = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                        Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_min, Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_max,
                        Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_min, Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_max);

                    ispeak = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                        Singleton<ManageData>.instance.pointcloud_Is_peak);
                    ismotionstatus = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                        Singleton<ManageData>.instance.pointcloud_motion_status_1, Singleton<ManageData>.instance.pointcloud_motion_status_2,
                        Singleton<ManageData>.instance.pointcloud_motion_status_3);
                    isbandwidthMode = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                        Singleton<ManageData>.instance.pointcloud_bandwidth_mode_1, Singleton<ManageData>.instance.pointcloud_bandwidth_mode_2);
                    issensorID = Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i],
                            Singleton<ManageData>.instance.pointcloud_sensorDevice_0, Singleton<ManageData>.instance.pointcloud_sensorDevice_1, Singleton<ManageData>.instance.pointcloud_sensorDevice_2,
                            Singleton<ManageData>.instance.pointcloud_sensorDevice_3, Singleton<ManageData>.instance.pointcloud_sensorDevice_4, Singleton<ManageData>.instance.pointcloud_sensorDevice_5);

                    if (isxyz && isotherAttribute && ispeak && ismotionstatus && isbandwidthMode && issensorID && isdpl)
                    {
                        // Sensor axes map to scene axes as (X, Y, Z) -> (-X, Z, -Y): a point at
                        // (2, 5, 1) goes to (-2, 1, -5).
                        point.x = -1 * dataFrame.pointClouds[i].X;
                        point.y = dataFrame.pointClouds[i].Z;
                        point.z = -1 * dataFrame.pointClouds[i].Y;
                        ALLCollider[i].SetActive(true);
                        ALLCollider[i].transform.position = point;
                        // Scaled uniformly to PointCloudSize, the value SetPointCloudSize stores.
                        ALLCollider[i].transform.localScale = new Vector3(Singleton<ManageData>.instance.PointCloudSize,
                            Singleton<ManageData>.instance.PointCloudSize, Singleton<ManageData>.instance.PointCloudSize);
                        // Stored on the collider so code that finds it can get back the point and
                        // its position in the frame.
                        ALLCollider[i].GetComponent<ColliderBox_Property>().pointCloudV4info = dataFrame.pointClouds[i];
                        ALLCollider[i].GetComponent<ColliderBox_Property>().dataindex = i;
                    }
                    else
                    {
                        // A filtered-out point hides its collider and parks it at the origin.
                        point.x = 0; point.y = 0; point.z = 0;
                        ALLCollider[i].SetActive(false);
                        ALLCollider[i].transform.position = point;
                    }
                }
                // Hides colliders left over from a longer earlier frame; when the frame has more
                // points than the pool, this loop does nothing.
                for (int i = dataFrame.pointcloudlength; i < ALLCollider.Count; i++)
                {
                    ALLCollider[i].SetActive(false);
                }
                Debug.Log("选择点云");
                // Cleared after one pass, so each request refreshes the colliders once.
                isSelect = false;
            }
        }
    }
    /// <summary>
    /// 布尔单点选择
    /// </summary>
    public void OnSelectPointCloud()
    {
        if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint == true)
        {
            isSelect = true;
            Singleton<ManageData>.instance.SelectStatus = 1;
        }
    }
    /// <summary>
    /// Handler registered with SingletonManager; requests a refresh without touching SelectStatus.
    /// </summary>
    void OnOpenPointisSelect()
    {
        if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint == true)
        {
            isSelect = true;
        }
    }
    /// <summary>
    /// 布尔矩形框选
    /// </summary>
    public void OnSelectRectanglePointCloud()
    {
        if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint == true)
        {
            Singleton<ManageData>.instance.SelectStatus = 2;
        }
    }
}

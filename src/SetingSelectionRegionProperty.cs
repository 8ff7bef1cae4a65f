/*
 * Shows a selected region's frame index and two corner points, and sends the region packet over
 * the socket. A send button is enabled or disabled from the shared UDP command status. That status
 * is applied on enable and start, and again after each UDP server callback. The callback only
 * queues the work, and Update applies it from the Unity loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataSpace;

public class SetingSelectionRegionProperty : UIDrag
{
    /// <summary>
    /// Work queued by UDP callbacks. Update runs one entry per frame.
    /// </summary>
    private Queue<System.Action<byte>> actions = new Queue<System.Action<byte>>();
    public Button button_Send;
    public Text textFrameIndex;

    public Text textmin_x;
    public Text textmin_y;
    public Text textmax_x;
    public Text textmax_y;
    

    private void OnEnable()
    {
        initAction(Singleton<ManageData>.instance._udpCommadStatus);
    }
    private void Start()
    {
        initAction(Singleton<ManageData>.instance._udpCommadStatus);
        button_Send.onClick.RemoveAllListeners();
        button_Send.onClick.AddListener(() =>
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<byte[]>("SocketSend", DataParser.StructToBytes(Singleton<ManageData>.instance._udpPkInfo_RegionData, 0));
        });
        // Subscribes to the UDP callback; OnDestroy removes this handler.
        UdpServer.CallBackAction += InvokeAction;

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowSelectionRegionData);
    }

    private void InvokeAction(byte data)
    {
        // The received byte is ignored. Update later calls initAction with the current command
        // status instead.
        actions.Enqueue(initAction);
    }

    /// <summary>
    /// Status 0 disables the button and greys it out, and status 1 enables it with a fixed RGB
    /// colour at full alpha. Any other value leaves the button unchanged.
    /// </summary>
    private void initAction(byte status)
    {
        if (status == 0)
        {
            button_Send.enabled = false;
            button_Send.GetComponent<Image>().color = Color.gray;
        }
        if (status == 1)
        {
            button_Send.enabled = true;
            button_Send.GetComponent<Image>().color = new Color(29f / 255f, 131f / 255f, 222f / 255f, 1);
        }
    }

    private void Update()
    {
        if(gameObject.activeInHierarchy == false)
        {
            return;
        }
        // Only one queued entry runs per frame, so a burst of callbacks drains over several
        // frames. Entries stay queued while the object is inactive.
        if (actions.Count > 0)
        {
            actions.Dequeue()(Singleton<ManageData>.instance._udpCommadStatus);
        }
    }
    void ShowSelectionRegionData()
    {
        textFrameIndex.text = string.Format("Frame Index:{0}", Singleton<ManageData>.instance._udpPkInfo_RegionData.header.radar_frame);

        // Coordinate 0 is shown as the minimum point and coordinate 1 as the maximum point.
        textmin_x.text = string.Format("min x:{0}", Singleton<ManageData>.instance._udpPkInfo_RegionData.data.baselink_pnts_coord[0].x);
        textmin_y.text = string.Format("min y:{0}", Singleton<ManageData>.instance._udpPkInfo_RegionData.data.baselink_pnts_coord[0].y);
        textmax_x.text = string.Format("max x:{0}", Singleton<ManageData>.instance._udpPkInfo_RegionData.data.baselink_pnts_coord[1].x);
        textmax_y.text = string.Format("max y:{0}", Singleton<ManageData>.instance._udpPkInfo_RegionData.data.baselink_pnts_coord[1].y);


    }
    private void OnDestroy()
    {
        UdpServer.CallBackAction -= InvokeAction;
    }
}

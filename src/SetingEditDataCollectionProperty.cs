/*
 * Seeds the shared ManageData store with a fixed set of two sample data collections on Start and
 * tints the legend buttons from a fixed color table. UpdateDataUI subscribes to the
 * all-collections topic through SingletonManager and starts polling UpdateDataCollectionUI every
 * half second. Each poll pushes each collection into the matching pooled GameObject and hides
 * leftover objects when the count shrinks. CloseDataUIAndUnsubTopic undoes both steps, so the two
 * public methods are meant to be called as a pair.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DataSpace;

public class SetingEditDataCollectionProperty : UIDrag {
    public Slider slider;


    public List<GameObject> dataCollections = new List<GameObject>();

    public List<Button> buttons_datatypeColor = new List<Button>();

    /// <summary>
    /// Collection count read on the latest poll.
    /// </summary>
    int data_count;
    /// <summary>
    /// Highest count seen so far; it only grows, and marks how far Hide_Collection must reach when
    /// the count falls.
    /// </summary>
    int tempdata_count;

    private void Start() {

        // Runs before the sample data is built, so the legend colors are set even if building the
        // data fails.
        initEditDataType();

        //绘制采集到数据
        Edit_Data_Collection editData0 = new Edit_Data_Collection();

        // Each sample item spans min to min plus a length, for example 200 to 544 for the second
        // item.
        editData0.len = 5;
        editData0.dataitems = new Edit_Dataitem[5];

        Edit_Dataitem edit_Dataitem0 = new Edit_Dataitem();
        edit_Dataitem0.min = 0;
        edit_Dataitem0.max = 0 + 144;
        edit_Dataitem0.type = 12;
        editData0.dataitems[0] = edit_Dataitem0;

        Edit_Dataitem edit_Dataitem1 = new Edit_Dataitem();
        edit_Dataitem1.min = 200;
        edit_Dataitem1.max = 200 + 344;
        edit_Dataitem1.type = 12;
        editData0.dataitems[1] = edit_Dataitem1;

        Edit_Dataitem edit_Dataitem2 = new Edit_Dataitem();
        edit_Dataitem2.min = 600;
        edit_Dataitem2.max = 600 + 256;
        edit_Dataitem2.type = 12;
        editData0.dataitems[2] = edit_Dataitem2;

        Edit_Dataitem edit_Dataitem3 = new Edit_Dataitem();
        edit_Dataitem3.min = 1100;
        edit_Dataitem3.max = 1100 + 300;
        edit_Dataitem3.type = 12;
        editData0.dataitems[3] = edit_Dataitem3;

        Edit_Dataitem edit_Dataitem4 = new Edit_Dataitem();
        edit_Dataitem4.min = 1600;
        edit_Dataitem4.max = 1600 + 400;
        edit_Dataitem4.type = 12;
        editData0.dataitems[4] = edit_Dataitem4;


        AllEdit_Data_Collection allData = new AllEdit_Data_Collection();
        // Only the first two of the five array slots are filled, and count tells readers to use
        // just those two.
        allData.count = 2;
        allData.data_Collections = new Edit_Data_Collection[5];

        allData.data_Collections[0] = editData0;

        Edit_Data_Collection editData1 = new Edit_Data_Collection();

        editData1.len = 2;
        editData1.dataitems = new Edit_Dataitem[2];
        Edit_Dataitem edit_Dataitem5 = new Edit_Dataitem();
        edit_Dataitem5.min = 0;
        edit_Dataitem5.max = 0 + 3356;
        edit_Dataitem5.type = 18;
        editData1.dataitems[0] = edit_Dataitem5;

        Edit_Dataitem edit_Dataitem6 = new Edit_Dataitem();
        edit_Dataitem6.min = 6550;
        edit_Dataitem6.max = 6550 + 2450;
        edit_Dataitem6.type = 18;
        editData1.dataitems[1] = edit_Dataitem6;

        allData.data_Collections[1] = editData1;

        // UpdateDataCollectionUI reads collections from this shared instance on every poll.
        Singleton<ManageData>.instance._allEdit_Data_Collection = allData;

    }

    public void UpdateDataUI() {
        // The subscription is invoked by method name, so the string must match the handler
        // registered on SingletonManager.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.sub_S2C_AllEdit_Data_Collection);
        // The first call comes after 0.5 seconds and then every 0.5 seconds; each call here adds
        // another repeating invoke until CancelInvoke runs.
        InvokeRepeating("UpdateDataCollectionUI", 0.5f, 0.5f);
    }

    public void CloseDataUIAndUnsubTopic() {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.unsub_S2C_AllEdit_Data_Collection);
        // Stops every pending repeat of UpdateDataCollectionUI scheduled by UpdateDataUI.
        CancelInvoke("UpdateDataCollectionUI");
    }

    #region 更新采集类型UI显示
    /// <summary>
    /// 显示采集类型UI
    /// </summary>
    private void UpdateDataCollectionUI() {
        // Skips the poll until a collection array exists.
        if (Singleton<ManageData>.instance._allEdit_Data_Collection.data_Collections != null) {

            data_count = Singleton<ManageData>.instance._allEdit_Data_Collection.count;

            // When the count grows, only the high-water mark moves; otherwise objects from
            // data_count up to that mark are hidden, for example a drop from 4 to 2 hides indices
            // 2 and 3.
            if (tempdata_count < data_count) {
                tempdata_count = data_count;
            } else {
                Hide_Collection(data_count);
            }

            if (data_count > 0) {
                for (int i = 0; i < data_count; i++) {
                    // dataCollections must hold at least data_count objects, each with an
                    // EditDataTypeProperty component, or this indexing throws.
                    dataCollections[i].GetComponent<EditDataTypeProperty>().UpdateItemCollection(Singleton<ManageData>.instance._allEdit_Data_Collection.data_Collections[i]);
                    dataCollections[i].SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// The range is empty when index equals tempdata_count, so an unchanged count hides nothing.
    /// </summary>
    private void Hide_Collection(int index) {
        for (int i = index; i < tempdata_count; i++) {
            dataCollections[i].SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// 对图例的颜色进行初始化
    /// </summary>
    private void initEditDataType() {
        if (buttons_datatypeColor.Count > 0) {
            for (int i = 0; i < buttons_datatypeColor.Count; i++) {
                // Button i takes the color keyed i, so more than 20 buttons would make the
                // dictionary lookup throw.
                buttons_datatypeColor[i].GetComponent<Image>().color = EditDataTypeColor.colors[i];
            }
        }
    }

    /// <summary>
    /// Static lookup from type index 0 to 19 to an opaque color, with channels given as 0 to 255
    /// values divided by 255.
    /// </summary>
    public class EditDataTypeColor {
        /// <summary>
        /// 每种编辑数据对应的颜色值
        /// </summary>
        public static Dictionary<int, Color> colors = new Dictionary<int, Color> {
            { 0,new Color (185f/255, 174f/255, 131f/255, 1)},
            { 1,new Color(185f/255, 131f/255, 161f/255, 1) },
            { 2,new Color(113f/255, 138f/255, 176f/255,1)},
            { 3,  new Color(113f/255, 176f/255, 175f/255,1)},
            { 4,  new Color(113f/255, 176f/255, 134f/255,1)},
            { 5,  new Color(173f/255, 95f/255, 93f/255,1)},
            { 6,  new Color(173f/255, 172f/255, 93f/255,1)},
            { 7,  new Color(31f/255, 83f/255, 146f/255,1)},
            { 8,  new Color(105f/255, 91f/255, 127f/255,1)},
            { 9,  new Color(63f/255, 136f/255, 19f/255,1)},
            { 10,  new Color(133f/255, 137f/255, 131f/255,1)},

            { 11,  new Color(149f/255, 68f/255, 171f/255,1)},
            { 12,  new Color(0f/255, 168f/255, 193f/255,1)},
            { 13,  new Color(101f/255, 90f/255, 242f/255,1)},
            { 14,  new Color(169f/255, 9f/255, 9f/255,1)},
            { 15,  new Color(198f/255, 136f/255, 2f/255,1)},
            { 16,  new Color(185f/255, 185f/255, 185f/255,1)},
            { 17,  new Color(126f/255, 132f/255, 25f/255,1)},
            { 18,  new Color(90f/255, 3f/255, 165f/255,1)},
            { 19,  new Color(0f/255, 35f/255, 184f/255,1)}
        };
    }
}

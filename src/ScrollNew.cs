/*
 * Drags a fixed pool of rows vertically and recycles them, so a short pool can page through a
 * longer run of indexes. Init builds the pool, measures it and labels each row. After that, Update
 * moves every row by the mouse's vertical travel while a press is active. A row that leaves the
 * top or bottom band is moved to the other end and rotated within items. Once the travel reaches
 * one row pitch, the start index shifts and every row is refilled through its JsonViewExtend
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollNew : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set by pointer down and cleared by pointer up or click; Update drags rows only while it is
    /// true.
    /// </summary>
    private bool isPress;
    private Vector2 curPos;

    public int                           totalCount;       //数据总数量
    [Header("重复循环的UI数量")]
    public int                           constCount = 10;

    [Header("UI的prefab")]
    public GameObject                    itemPrefab;
    public Transform                     contentObj;

    /// <summary>
    /// Row pool in visual order, top first; moveItems rotates the list so index 0 stays the topmost
    /// row.
    /// </summary>
    public List<GameObject>              items = new List<GameObject>();
    private List<int>                    data = new List<int>();

    private float                        height;           //UI高度
    public float                         interval = 5f;    //UI之间的间隔

    private float                        start_y;
    private float                        end_y;

    private float                        moveDis;
    /// <summary>
    /// First data index shown by the top row; it wraps within data.Count in both directions.
    /// </summary>
    private int _index_data;

    void Start()
    {
        //初始化
        Init();
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(initList);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Init_Property);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(initcurPos);
    }

    private void InitItem()
    {
        // Spacing uses only the prefab height, so with height 40 rows land at y 0, -40, -80 and so
        // on; interval is added only when rows wrap.
        float item_y = itemPrefab.GetComponent<RectTransform>().sizeDelta.y;

        for (int i = 0; i < constCount; i++)
        {
            //实例化UI
            GameObject itemObj = Instantiate(itemPrefab, contentObj);
            //定位位置
            itemObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -1 * i * item_y, 0);

            items.Add(itemObj);

        }
    }

    private void Init_Property()
    {
        // items must be non-empty here, so InitItem has to run first; with constCount 0, items[0]
        // throws.
        height = items[0].GetComponent<RectTransform>().sizeDelta.y;
        start_y = items[0].GetComponent<RectTransform>().transform.localPosition.y;
        end_y = items[items.Count - 1].GetComponent<RectTransform>().transform.localPosition.y;
        moveDis = height * (-1);

        //模拟列表数据
        for (int i = 0; i < totalCount; i++)
        {
            data.Add(i);
        }
    }

    public void SetTotalCount(int count)
    {
        totalCount = count;
    }

    public void Init()
    {
        InitItem();
        Init_Property();

        initList();
    }


    void Update()
    {
        if (isPress)
        {
            moveItems();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.isPress = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.isPress = true;
        this.curPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.isPress = false;
        this.curPos = Vector2.zero;
    }

    private void initcurPos()
    {
        this.isPress = false;
        this.curPos = Vector2.zero;
    }

    private void initList()
    {
        for (int i = 0; i < items.Count;i++)
        {
            items[i].GetComponent<JsonViewExtend>().JsonViewInfo(i);
            items[i].name = i.ToString();
        }
    }

    void moveItems()
    {
        // Screen-space vertical delta since the last frame; it is positive when the pointer moves
        // up.
        float addPos = Input.mousePosition.y - curPos.y;
        curPos.y = Input.mousePosition.y;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition = new Vector3(items[i].transform.localPosition.x, items[i].transform.localPosition.y + addPos, 0);
        }

        //从第一个开始,判断是否超出范围
        if (items[0].transform.localPosition.y >= start_y + height)
        {
            // The top row has risen one height above its start, so it is placed one height plus
            // interval below the bottom row and moved to the end of items. Only one row wraps per
            // frame in each direction.
            items[0].transform.localPosition = new Vector3(items[items.Count - 1].transform.localPosition.x, items[items.Count - 1].transform.localPosition.y - height - interval, 0);
            //换了顺序
            GameObject temp_obj = items[0];
            items.RemoveAt(0);
            items.Add(temp_obj);
        }
        //判断最后一个是否超出范围
        if (items[items.Count - 1].transform.localPosition.y <= end_y - height)
        {
            // Mirror case: the bottom row has fallen one height below end_y, so it is placed above
            // the top row and moved to the front.
            items[items.Count - 1].transform.localPosition = new Vector3(items[0].transform.localPosition.x, items[0].transform.localPosition.y + height + interval, 0);
            //换了顺序
            GameObject temp_obj = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            items.Insert(0, temp_obj);
        }

        //记录位移总量
        moveDis += addPos;

        //刷新列表位置
        refeshScroll();
    }


    /// <summary>
    /// 刷新列表位置
    /// </summary>
    void refeshScroll()
    {
        // One pitch is height plus interval. With height 40 and interval 5, travel reaching 45
        // advances the start index by one and resets the travel; since moveDis starts at -40, the
        // first shift needs 85 units of upward drag.
        if (moveDis >= (height + interval))
        {
            moveDis = 0f;
            _index_data++;
            if (_index_data > data.Count - 1)
            {
                _index_data = 0;
            }
        }
        if (moveDis <= (height + interval) * (-1))
        {
            moveDis = 0f;
            _index_data--;
            if (_index_data < 0)
            {
                _index_data = data.Count - 1;
            }
        }


        // Rows are refilled only on the frame the travel was reset, or when the travel lands
        // exactly on zero.
        if (moveDis == 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                SetinitItem(items[i], _index_data + i);
            }
        }
    }


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    void SetinitItem(GameObject item, int index)
    {
        // An index past one wrap of the data leaves the row unchanged.
        if(index < data.Count * 2)
        { 
            //处理首尾位置
            if (index >= data.Count)
            {
                // Folds the index once past either end: with 100 entries, 103 becomes 3 and -2
                // becomes 98.
                index = index - data.Count;
            }
            if (index < 0)
            {
                index = data.Count + index;
            }

            //name 就是 index
            item.transform.GetChild(0).GetComponent<Text>().text = data[index].ToString();
            item.GetComponent<JsonViewExtend>().JsonViewInfo(index);

            item.name = data[index].ToString();
        }
    }
}

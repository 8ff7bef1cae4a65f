/*
 * A recycling scroll list: a fixed number of row objects stands in for totalCount data items. Call
 * SetTotalCount before Init. Init lays out one column or row, sizes the content for every item,
 * creates fixedCount rows and records the centre of the first cell. As the content scrolls past a
 * row, OnScroll moves the row from one end of dataList to the other, positions it at its new index
 * and refills it. headIndex and tailIndex track the data indices of the first and last row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Json_View_Move : MonoBehaviour
{
    ScrollRect scrollRect;
    RectTransform content;
    GridLayoutGroup layout;
    [Header("滑动类型")]
    public ScrollType scrollType;
    [Header("固定的Item数量")]
    public int fixedCount;
    [Header("Item的预制体")]
    public GameObject itemPrefab;
    [Header("预制体父对象")]
    public GameObject contentParent;

    /// <summary>
    /// Kept in on-screen order: element 0 holds data index headIndex and the last element holds
    /// tailIndex.
    /// </summary>
    public List<RectTransform> dataList = new List<RectTransform>();

    int totalCount;
    int headIndex;
    int tailIndex;
    Vector2 firstItemAnchoredPos;
    public List<Vector2> all_item_Vector = new List<Vector2>();

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    void InitItem()
    {
        for (int i = 0; i < fixedCount; i++)
        {
            GameObject go = Instantiate(itemPrefab, content);


            dataList.Add(go.GetComponent<RectTransform>());
            // Rows are only filled here, not positioned; their first positions come from the
            // GridLayoutGroup on the content.
            SetShow(go.GetComponent<RectTransform>(), i);
        }
    }

    /// <summary>
    /// 计算content大小
    /// </summary>
    void SetContentSize()
    {
        if (scrollType == ScrollType.Horizontal)
        {
            content.sizeDelta = new Vector2(layout.padding.left + layout.padding.right + totalCount * (layout.cellSize.x + layout.spacing.x) - layout.spacing.x, content.sizeDelta.y);
        }
        else if (scrollType == ScrollType.Vertical)
        {
            // Vertical height is the padding plus totalCount cells minus one trailing gap; with
            // top 10, bottom 10, cell 50, spacing 5 and 4 items it is 10 + 10 + 4 × 55 − 5 = 235,
            // and the width is fixed at 600.
            content.sizeDelta = new Vector2(600, layout.padding.top + layout.padding.bottom + totalCount * (layout.cellSize.y + layout.spacing.y) - layout.spacing.y);
        }
    }

    void SetLayout()
    {
        layout.startCorner = GridLayoutGroup.Corner.UpperLeft;
        layout.startAxis = GridLayoutGroup.Axis.Horizontal;
        layout.childAlignment = TextAnchor.UpperLeft;
        layout.constraintCount = 1;
        // Cells are 250 wide and take their height from the prefab, with one column or row set by
        // constraintCount.
        layout.cellSize = new Vector2(250, itemPrefab.GetComponent<RectTransform>().sizeDelta.y);

        //固定约束
        if (scrollType == ScrollType.Horizontal)
        {
            scrollRect.horizontal = true;
            scrollRect.vertical = false;
            layout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        }
        else if (scrollType == ScrollType.Vertical)
        {
            scrollRect.horizontal = false;
            scrollRect.vertical = true;
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        }
    }

    void GetFirstItemAnchoredPos()
    {
        // Centre of the first cell measured from the top-left: with left padding 0, top padding 10
        // and a 250 × 50 cell it is (125, -35).
        firstItemAnchoredPos =  new Vector2(layout.padding.left + layout.cellSize.x / 2, -layout.padding.top - layout.cellSize.y / 2);
        Debug.Log(firstItemAnchoredPos);
    }

    void OnScroll(Vector2 v)
    {
        // Returns when no rows exist yet, for example when Init has not run or the rows were
        // cleared.
        if (dataList.Count == 0)
        {
            Debug.LogWarning("先调用SetTotalCount方法设置数据总数量再调用Init方法进行初始化");
            return;
        }

        if (scrollType == ScrollType.Vertical)
        {
            // Once the content has scrolled down past row headIndex plus its gap, that top row is
            // moved to the bottom. With top padding 10, cell 50 and spacing 5, this first happens
            // when y reaches 65 with headIndex 0.
            if (content.anchoredPosition.y >= layout.padding.top + (headIndex + 1) * (layout.cellSize.y + layout.spacing.y))
            {
                // Stops recycling when the last row already shows the final item.
                if (tailIndex != totalCount - 1)
                {
                    RectTransform trans = dataList[0];
                    dataList.Remove(trans);
                    dataList.Add(trans);
                    SetPos(trans, tailIndex + 1);
                    SetShow(trans, tailIndex + 1);
                    headIndex++;
                    tailIndex++;
                }
            }

            // Scrolling back up to the top edge of row headIndex moves the bottom row back to the
            // top; headIndex 0 means the list is already at its start.
            if (content.anchoredPosition.y <= layout.padding.top + headIndex * (layout.cellSize.y + layout.spacing.y))
            {
                if (headIndex != 0)
                {
                    RectTransform trans = dataList.Last();
                    dataList.Remove(trans);
                    dataList.Insert(0, trans);
                    SetPos(trans, headIndex - 1);
                    SetShow(trans, headIndex - 1);
                    headIndex--;
                    tailIndex--;
                    Debug.Log("move数量");
                }
            }
        }
        else if (scrollType == ScrollType.Horizontal)
        {
            // Horizontal content moves to negative x as it scrolls, so the thresholds mirror the
            // vertical case with the signs reversed.
            if (content.anchoredPosition.x <= -layout.padding.left - (headIndex + 1) * (layout.cellSize.x + layout.spacing.x))
            {
                if (tailIndex != totalCount - 1)
                {
                    RectTransform trans = dataList[0];
                    dataList.Remove(trans);
                    dataList.Add(trans);
                    SetPos(trans, tailIndex + 1);
                    SetShow(trans, tailIndex + 1);
                    headIndex++;
                    tailIndex++;
                }
            }

            if (content.anchoredPosition.x >= -layout.padding.left - headIndex * (layout.cellSize.x + layout.spacing.x))
            {
                if (headIndex != 0)
                {
                    RectTransform trans = dataList.Last();
                    dataList.Remove(trans);
                    dataList.Insert(0, trans);
                    SetPos(trans, headIndex - 1);
                    SetShow(trans, headIndex - 1);
                    headIndex--;
                    tailIndex--;
                }
            }
        }
    }

    void SetPos(RectTransform trans, int index)
    {
        if (scrollType == ScrollType.Horizontal)
        {
            // Each step adds one cell width plus spacing; the index 0 branch gives the same value
            // as the formula.
            trans.anchoredPosition = new Vector2(index == 0 ? firstItemAnchoredPos.x  : firstItemAnchoredPos.x + index * (layout.cellSize.x + layout.spacing.x), firstItemAnchoredPos.y);
        }
        else if (scrollType == ScrollType.Vertical)
        {
            // With the first centre at (125, -35), cell 50 and spacing 5, index 3 is placed at y =
            // -35 − 3 × 55 = -200.
            trans.anchoredPosition = new Vector2(firstItemAnchoredPos.x, index == 0 ? firstItemAnchoredPos.y : firstItemAnchoredPos.y - index * (layout.cellSize.y + layout.spacing.y)) ;
        }
    }

    public void Init()
    {
        scrollRect = GetComponent<ScrollRect>();
        content = scrollRect.content;
        layout = content.GetComponent<GridLayoutGroup>();
        // Every Init call adds another listener to onValueChanged.
        scrollRect.onValueChanged.AddListener((v) => { OnScroll(v);Debug.Log("scrollRect位置："+v); });
        SetLayout();
        headIndex = 0;
        // The row window starts at items 0 through fixedCount − 1.
        tailIndex = fixedCount - 1;
        SetContentSize();
        InitItem();
        // The first cell's centre is only needed by SetPos during later scrolling, so computing it
        // after the rows are created is enough.
        GetFirstItemAnchoredPos();
    }

    public void SetShow(RectTransform trans, int index)
    {
        // Indices at or beyond totalCount leave the row unchanged, so extra rows beyond the data
        // keep their old content.
        if (index < totalCount)
        {

            trans.GetComponentInChildren<Text>().text = index.ToString();
            trans.GetComponent<JsonViewExtend>().JsonViewInfo(index);
            // Naming the row after its index lets Feature_Json_View and Feature_JsonView_Two parse
            // the index back when they refresh rows.
            trans.name = index.ToString();
        }

    }
    public void SetTotalCount(int count,Action a)
    {
        totalCount = count;
        if (a != null)
        {
            a();
        }
    }

    /// <summary>
    /// 销毁所有
    /// </summary>
    public void DestoryAll()
    {

        // Rows are destroyed immediately from last to first, then the list is emptied, which
        // leaves OnScroll inactive until Init runs again.
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(dataList[i].gameObject);
        }
        dataList.Clear();
    }
    /// <summary>
    /// 隐藏部分
    /// </summary>
    public void Hide_item(int index)
    {
        // Deactivates rows from position index to the end of dataList; an index at or past the
        // count hides nothing.
        for (int i = index; i < dataList.Count; i++)
        {
            dataList[i].gameObject.SetActive(false);
        }
    }
}

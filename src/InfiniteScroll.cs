/*
 * Runs a vertical list that scrolls without end by recycling a fixed set of count child items.
 * Start sizes the content to count item heights; each scroll change checks whether the content
 * passed either end and, if so, snaps it back by one item and moves the child from one end to the
 * other under a new index. Dragging sets the content position directly from the pointer, and
 * recycling resets the drag offset so the drag continues from the snapped position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InfiniteScroll : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    private ScrollRect scrollRect;
  
    public RectTransform content;
  
    public GameObject itemPrefab;
   
    public int count = 10; 
    private float itemHight { get; set; }
  
    private float contentHight { get; set; } 
    float content_x;
    float content_y;

    float offset_x = 0;
    float offset_y = 0;

    private void Start()
    {
      
        scrollRect = GetComponent<ScrollRect>();
        InitContentSizeDelta();
       
      
        scrollRect.onValueChanged.AddListener(OnScrollValueChange);

    }
  
    private void InitContentSizeDelta()
    {
       
        itemHight = itemPrefab.GetComponent<RectTransform>().rect.height;
       
        contentHight = count * itemHight;
        content.sizeDelta=new Vector2(content.rect.width, contentHight);
        scrollRect.horizontal = false;
        scrollRect.vertical = true;
        // Unrestricted lets the content pass its bounds; OnScrollValueChange handles the ends by
        // recycling instead.
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;

    }
   




    /// <summary>
    /// Items are stacked downward from y 0, each named by its index; the recycling reads those
    /// names back as indices.
    /// </summary>
    private void InitContentItem()
    {

        for (int i = 0; i < count; i++)
        {
            GameObject itemObj = Instantiate(itemPrefab, content);
            itemObj.name = i.ToString();
          
            itemObj.GetComponentInChildren<Text>().text = i.ToString();
            itemObj.transform.localScale = Vector3.one;    
            itemObj.transform.localPosition = new Vector3(0, -1 * i * itemHight, 0);  
        }
    
    }



    private void OnScrollValueChange(Vector2 value)
    {
        content_x = content.transform.localPosition.x;
        // Example: count 10, item height 100 and screen height 800 give a limit of 200; past it
        // the content snaps to 100 and, if the last child is named 9, the first child becomes 10
        // and moves to the end. Needs at least count children, each with InfiniteUIProperty.
        if (content.transform.localPosition.y > (contentHight - Screen.height))
        {
            content_y = (contentHight - Screen.height) - itemHight;
            content.transform.localPosition = new Vector3(content_x, content_y, 0);
            int last_child_index = 0;
            int.TryParse(content.transform.GetChild(count - 1).name, out last_child_index);
         
            Transform temp = content.transform.GetChild(0);
            temp.name = (last_child_index + 1).ToString();
            temp.GetComponent<InfiniteUIProperty>().UpdateData(last_child_index + 1);
            temp.SetAsLastSibling();

            // Rebases the drag offset so the next OnDrag keeps the content at the snapped y
            // instead of jumping back.
            offset_y = Input.mousePosition.y - content_y;

        }

        if (content.transform.localPosition.y < 0)
        {

            content_y = (itemHight);
            content.transform.localPosition = new Vector3(content_x, content_y, 0);

            int first_child_index = 0;
            int.TryParse(content.transform.GetChild(0).name, out first_child_index);
            // Names can go negative when scrolling up past 0, but the data index stays positive:
            // first child 0 gives name -1 and data 1, first child -1 gives name -2 and data 2,
            // first child 5 gives 4 for both.
            int sign = first_child_index <= 0 ? -1 : 1;
            Transform temp = content.transform.GetChild(count - 1);
            temp.name = (first_child_index - 1).ToString();
            temp.GetComponent<InfiniteUIProperty>().UpdateData(sign*(first_child_index - 1));
            temp.SetAsFirstSibling();

            offset_y = Input.mousePosition.y - content_y;
        }
    
     
    }
  

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 eventpos = eventData.position;
        // Offset between pointer and content, so OnDrag moves the content only by the pointer's
        // movement.
        offset_x = eventpos.x - content.transform.localPosition.x;
        offset_y = eventpos.y - content.transform.localPosition.y;


    }

    public void OnDrag(PointerEventData eventData)
    {
      
        content_x= content.transform.localPosition.x;
        Vector2 eventpos = eventData.position;
        content.transform.localPosition = new Vector3(content_x, (eventpos.y - offset_y));

    }
}

/*
 * Lets a UI window be dragged with the pointer. A press records the pointer's offset from the
 * object and raises the object above its siblings, and each drag event moves the object so that
 * offset stays fixed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拖动窗口
/// </summary>
public class UIDrag:MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IDragHandler
{
    Vector2 OnePos = Vector2.zero;
    Vector2 TwoPos = Vector2.zero;
    float offset_x;
    float offset_y;
 
    void SetingUI_OBJ_Down ()
    {
        OnePos = Input.mousePosition;
        offset_x = OnePos.x - transform.position.x;
        offset_y = OnePos.y - transform.position.y;
        OnSelectTop( gameObject );
    }
    void SetingUI_OBJ_Drag ()
    {
        // Drag positions outside the screen rectangle are ignored, so the window stays where it
        // was last moved.
        if ( Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width && Input.mousePosition.y > 0 && Input.mousePosition.y < Screen.height )
        {
            TwoPos = Input.mousePosition;
            transform.position = new Vector3( TwoPos.x - offset_x, TwoPos.y - offset_y );
        }
    }

    void OnSelectTop(GameObject game)
    {
        game.transform.SetAsLastSibling();
    }
    
    public void OnPointerDown ( UnityEngine.EventSystems.PointerEventData eventData )
    {
        SetingUI_OBJ_Down();
    }
      public void OnDrag ( UnityEngine.EventSystems.PointerEventData eventData )
      {
            SetingUI_OBJ_Drag();
      }
  
}

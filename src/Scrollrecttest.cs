/*
 * Sets a starting scroll position, and on request scrolls so that targetContent is aligned,
 * measured from the content's origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scrollrecttest : MonoBehaviour
{
    public ScrollRect scrollView;
    public RectTransform content;

    public RectTransform targetContent;
    // Start is called before the first frame update
    void Start()
    {
        scrollView.normalizedPosition = new Vector2(0, 0.4871795f);
    }

    public void ScrollToTargetContent()
    {
        Vector2 posOffset = scrollView.transform.InverseTransformPoint(content.position) - scrollView.transform.InverseTransformPoint(targetContent.position);
        // The content-to-target offset in scroll-view local space, divided by the scrollable
        // height (content height minus viewport height), gives the normalized position; both x and
        // y are divided by that same height.
        scrollView.normalizedPosition = posOffset / (content.sizeDelta.y - scrollView.viewport.rect.height);
        Debug.Log(scrollView.normalizedPosition);
    }
}

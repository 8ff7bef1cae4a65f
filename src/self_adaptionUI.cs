using UnityEngine;
using UnityEngine.UI;

public class self_adaptionUI : MonoBehaviour
{
	[Header("视频帧画面UI")]
    public Image rawImageVideo;

    // Start is called before the first frame update
    void Start()
    {
    	SingletonManager.Instance.AttachMethod(landscape);
    	SingletonManager.Instance.AttachMethod(portrait);
    }
    /// <summary>
    /// 耳机输出 横向界面
    /// </summary>
	void landscape()
	{
        rawImageVideo.GetComponent<RectTransform>().sizeDelta = new Vector2(640,480);
        rawImageVideo.GetComponent<RectTransform>().anchoredPosition = new Vector2(907,-50);
	}
    /// <summary>
    /// 竖直 输出界面
    /// </summary>
    void portrait()
    {
        rawImageVideo.GetComponent<RectTransform>().sizeDelta = new Vector2(960,720);
        rawImageVideo.GetComponent<RectTransform>().anchoredPosition = new Vector2(907,50);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 接受UI回调
/// </summary>
public class CallBackScrollindex : MonoBehaviour
{
    public Text text_name;

    /// <summary>
    /// 刷新UI时触发
    /// </summary>
    /// <param name="index"></param>
    private void ScrollCellIndex(int index)
    {
        text_name.text = index.ToString();
    }
}

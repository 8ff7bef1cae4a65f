/*
 * Shows the SignalsItem name for a numeric ID in textLog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignalsLogProperty : MonoBehaviour
{
    public Text textLog;//组件测试
    void Start()
    {

    }

    public void UpdateLog(int enumID)
    {
        textLog.text = string.Format("{0}", (SignalsItem)enumID);
    }
}

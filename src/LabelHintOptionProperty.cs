/*
 * When shown, reads the label-form flags on ManageData in a fixed order (remark, vehicle type,
 * weather, road type). It displays the message for the first check that fails. If every check
 * passes, the text is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelHintOptionProperty : MonoBehaviour
{
    public Text textoption;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // The remark message appears when isRemarkNULL is false.
        if (!Singleton<ManageData>.instance.isRemarkNULL)
        {
            textoption.text = "备注内容不能为空";
            return;
        }
        if (!Singleton<ManageData>.instance.isSelectCarTypeitem)
        {
            textoption.text = "车辆类型为必选项";
            return;
        }
        if (!Singleton<ManageData>.instance.isSelectWeatherTypeitem)
        {
            textoption.text = "天气情况为必选项";
            return;
        }
        if (!Singleton<ManageData>.instance.isSelectRoadTypeitem)
        {
            textoption.text = "道路类型为必选项";
            return;
        }

    }

}

/*
 * Whenever the popup starts or is re-enabled, it parses the frame-data, camera and command port
 * strings from ManageData. Each port is checked against the machine's active TCP listeners. A
 * warning is written into the matching text only for a port already bound, so reopening the popup
 * runs the check again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_CheckPortProperty : MonoBehaviour
{
    public Text text_PortA;
    public Text text_PortB;
    public Text text_PortC;


    void Start()
    {
        ShowText();
    }

    private void OnEnable()
    {
        ShowText();
    }

    void ShowText()
    {
        int portA;
        // If the string does not parse, TryParse leaves 0, and 0 is then checked like any other
        // port.
        int.TryParse(Singleton<ManageData>.instance._port_FrameData, out portA);
        int portB;
        int.TryParse(Singleton<ManageData>.instance._port_Camera, out portB);
        int portC;
        int.TryParse(Singleton<ManageData>.instance._port_Command, out portC);

        // A free port leaves its text cleared, so no warning from an earlier check stays on screen.
        text_PortA.text = text_PortB.text = text_PortC.text = "";
        if (IsPortInUse(portA))
        {
            text_PortA.text = string.Format("“{0}” port is already in use", portA);
        }

        if (IsPortInUse(portB))
        {
            text_PortB.text = string.Format("“{0}” port is already in use", portB);
        }

        if (IsPortInUse(portC))
        {
            text_PortC.text = string.Format("“{0}” port is already in use", portC);
        }

    }

    /// <summary>
    /// 判断某个端口是否被占用
    /// </summary>
    /// <param name="port">端口</param>
    /// <returns></returns>
    public bool IsPortInUse(int port)
    {
        System.Net.NetworkInformation.IPGlobalProperties iproperties =
            System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
        // Only TCP listening endpoints are compared. UDP bindings and outgoing connections are not
        // counted.
        System.Net.IPEndPoint[] ipEndPoints = iproperties.GetActiveTcpListeners();

        foreach (System.Net.IPEndPoint ipEndPoint in ipEndPoints)
        {
            if (ipEndPoint.Port == port)
            {
                return true;
            }
        }
        return false;
    }

}

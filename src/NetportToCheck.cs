/*
 * At startup, logs whether TCP port 55555 has an active listener on this machine. IsPortInUse
 * scans the system's current TCP listeners for a matching port number.
 */
using System.Net;
using System.Net.NetworkInformation;
using UnityEngine;

public class NetPortToCheck : MonoBehaviour
{
    void Start()
    {
        if (IsPortInUse(55555))
        {
            Debug.Log(string.Format("端口{0}已占用",55555));
        }
        else
        {
            Debug.Log(string.Format("端口{0}没有占用", 55555));
        }
    }
    public bool IsPortInUse(int port)
    {
        // Only listening TCP sockets count here, so UDP bindings and outgoing connections are not
        // checked.
        IPEndPoint[] ipEndPoint = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
        foreach (IPEndPoint endPoint in ipEndPoint)
        {
            if (endPoint.Port == port)
            {
                return true;
            }
        }
        return false;
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// What the tests share: frames run until a condition holds, parts placed as the inspector would, the scene
// as the player builds it, and a free port.
public static class Play
{
    public static bool Until(Func<bool> done, float seconds = 10f)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Engine.Frame(1 / 30f);
            Thread.Sleep(10);
        }
        return done();
    }

    public static T Part<T>(GameObject parent) where T : Component
    {
        var child = new GameObject(typeof(T).Name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    // What the inspector would hold: a new child with the component for each reference field, empty lists.
    public static T Place<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        T script = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
            {
                var child = new GameObject(f.Name, typeof(RectTransform));
                child.transform.SetParent(go.transform);
                if (typeof(Selectable).IsAssignableFrom(f.FieldType))
                {
                    child.AddComponent<Image>();
                }
                f.SetValue(script, f.FieldType == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(f.FieldType) ? (object)child.transform : child.AddComponent(f.FieldType));
            }
            else if (f.FieldType == typeof(List<GameObject>))
            {
                f.SetValue(script, new List<GameObject>());
            }
        }
        go.SetActive(true);
        return script;
    }

    // The scene as the player builds it. The scripts' static events (Feature_UpdateCallBack.OnUpdateCallBack, ...)
    // still hold the handlers of scenes built before in this process, whose first failure would stop the rest:
    // they are emptied first, as a fresh player process has them.
    public static void BuildScene()
    {
        foreach (string e in new[] { "Feature_UpdateCallBack.OnUpdateCallBack", "Feature_TrackIngBoxID.OnCallBackTrackingBox",
            "Feature_TrackingBox.OnCallBackTrackingBox", "Feature_LableTrackingBox.OnCallBackTrackingBox", "UdpServer.CallBackAction", "UdpClient.CallBackAction" })
        {
            StaticEvent(e).SetValue(null, null);
        }
        Scene.Build();
    }

    // A script's static event ("Type.Event") as its private field.
    public static FieldInfo StaticEvent(string name)
    {
        string[] parts = name.Split('.');
        return typeof(SingletonManager).Assembly.GetType(parts[0]).GetField(parts[1], BindingFlags.Static | BindingFlags.NonPublic);
    }

    public static ushort FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return (ushort)port;
    }
}

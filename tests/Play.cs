using System;
using System.Threading;
using UnityEngine;

// What the tests share: frames run until a condition holds, and parts placed as the inspector would.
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
}

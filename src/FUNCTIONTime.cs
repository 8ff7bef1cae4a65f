/*
 * Builds a name-to-callback table from the public instance methods of myBehaviourScript, then runs
 * the Method1 entry at start-up if one exists. Each callback adds a new myBehaviourScript
 * component to this GameObject and calls the method on it, so every invocation leaves one more
 * component behind.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static FUNCTIONTime;

internal class MyClass
{
    public void Method1()
    {
        Debug.Log("11111");
    }
    public void Method2()
    {
        Debug.Log("22222");
    }
}


public class FUNCTIONTime : MonoBehaviour
{
    public delegate void Callback();
    Dictionary<string, Callback> DictionaryCallbacks = new Dictionary<string, Callback>();


    private void Awake()
    {
        // Inherited public methods are included too, and overloads that share a name overwrite
        // each other, so the last one found is kept.
        MethodInfo[] methodInfos = typeof(myBehaviourScript).GetMethods(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < methodInfos.Length; i++)
        {
            // Declared inside the loop so each lambda captures its own method.
            MethodInfo methodInfo = methodInfos[i];
            DictionaryCallbacks[methodInfo.Name] = () =>
            {
                var comp = gameObject.AddComponent<myBehaviourScript>();
                methodInfo.Invoke(comp, null);
            };
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (DictionaryCallbacks != null)
        {
            if (DictionaryCallbacks.ContainsKey("Method1"))
            {
                DictionaryCallbacks["Method1"]();
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Mono类型单例
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    /// <summary>
    /// 实例对象
    /// </summary>
    public static T Instance { get; protected set; }

    protected void Awake()
    {
        //场景挂载多个类型对象，会将其他对象销毁保留最先挂载的实例
        //先前的实例来自DontDestroyOnLoad时也保留它，销毁后挂载的对象
        if (Instance != null) { GameObject.DestroyImmediate(gameObject); return; }

        //将第一个挂载类型的实例，赋值给Instance
        Instance = this as T;
    }
}

/*
 * Registers callbacks by the name of the method each delegate wraps and later invokes them by that
 * name string, keeping separate tables for each delegate shape. The constructor builds every
 * table. _callBackDic maps a type-name key, such as "System.Int32" or
 * "System.StringSystem.Byte[]", to a dictionary typed for that signature. The generic Attach and
 * Invoke overloads rebuild the same key from their type arguments to find it. Several methods work
 * through the static Instance, so Awake on the component must have run before they are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 方法管理
/// </summary>
public class SingletonManager : MonoBehaviourSingleton<SingletonManager>
{
    //沒有返回值無參構造
    public delegate void callBack();

    //存放signel，放进字典中
    private Dictionary<string, callBack> _allCallBackFunction;

    /// <summary>
    /// 添加方法
    /// </summary>
    /// <param name="A"></param>
    public void AttachMethod(callBack A)
    {
        // The key is A.Method.Name, so two delegates whose methods share a name clash even when
        // they belong to different objects; the second is only logged and is not stored.
        if (!_allCallBackFunction.ContainsKey(A.Method.Name))
        {
            // The check above reads this object's dictionary, but the add goes to Instance's; the
            // two agree when the call is made on Instance.
            Instance._allCallBackFunction.Add(A.Method.Name, A);
        }
        else
        {
            Debug.Log(A.Method.Name + "注册失败，方法存在，重命名");
        }
    }

    /// <summary>
    /// 执行方法
    /// </summary>
    /// <param name="key"></param>
    public void InvokeMethod(string key)
    {
        if (_allCallBackFunction.ContainsKey(key))
        {
            // An unknown key only logs, so a call made before registration does nothing.
            _allCallBackFunction[key]();
        }
        else
        {
            Debug.Log(key + "方法不存在，重新注册");
        }
    }

    //有返回值有参
    public delegate T callback_T<T>(T t);
    private Dictionary<string, callback_T<int>> _allCallBackFunction_CallBack_T;

    //有返回值有参
    public void AttachMethod(callback_T<int> A)
    {
        // Dictionary.Add throws ArgumentException when the method name is already present, unlike
        // the checked overload above.
        Instance._allCallBackFunction_CallBack_T.Add(A.Method.Name, A);
    }




    //有返回值无参构造
    public delegate TResult Func<in T, out TResult>();
    /// <summary>
    /// This is spelled System.Func because the class declares its own nested Func delegate, which
    /// the short name would refer to here.
    /// </summary>
    private Dictionary<string, System.Func<int, int>> _allCallBackFunction_CallBack_Int;

    public void AttachMethodResult(System.Func<int, int> A)
    {
        Instance._allCallBackFunction_CallBack_Int.Add(A.Method.Name, A);
    }
    public int InvokeMethodResult(string key, int parameter)
    {
        // There is no ContainsKey check here, so an unknown key throws KeyNotFoundException
        // instead of logging.
        return _allCallBackFunction_CallBack_Int[key](parameter);
    }
    //传参无返回值///////////////////////////////////////////////////////////////////////
    public delegate void callBack_one<T>(T t);
    private Dictionary<string, object> _callBackDic;

    public SingletonManager()
    {
        //无参无返回值
        _allCallBackFunction = new Dictionary<string, callBack>();

        //有参有返回值 无参
        _allCallBackFunction_CallBack_T = new Dictionary<string, callback_T<int>>();
        _allCallBackFunction_CallBack_Int = new Dictionary<string, System.Func<int, int>>();

        //接收object有参无返回值
        Dictionary<string, object> tempDic = new Dictionary<string, object>();
        // typeof(object) formats to "System.Object", and each key is a type's full name, so a
        // generic overload finds a table only when T is exactly one of these types.
        tempDic.Add(string.Format("{0}", typeof(object)), new Dictionary<string, callBack_one<object>>());
        //接收整型
        tempDic.Add(string.Format("{0}", typeof(int)), new Dictionary<string, callBack_one<int>>());
        tempDic.Add(string.Format("{0}", typeof(float)), new Dictionary<string, callBack_one<float>>());
        tempDic.Add(string.Format("{0}", typeof(Vector3)), new Dictionary<string, callBack_one<Vector3>>());
        tempDic.Add(string.Format("{0}", typeof(double)), new Dictionary<string, callBack_one<double>>());
        tempDic.Add(string.Format("{0}", typeof(string)), new Dictionary<string, callBack_one<string>>());
        tempDic.Add(string.Format("{0}", typeof(Action)), new Dictionary<string, callBack_one<Action>>());
        tempDic.Add(string.Format("{0}", typeof(DataSpace.PointCloudV4)), new Dictionary<string, callBack_one<DataSpace.PointCloudV4>>());//获取网络数据
        tempDic.Add(string.Format("{0}", typeof(byte[])), new Dictionary<string, callBack_one<byte[]>>());//新的解析模块


        //传入类型加传出类型
        tempDic.Add(string.Format("{0}{1}", typeof(object), typeof(object)), new Dictionary<string, callBack_two<object, object>>());
        // Two-type keys join both full names with no separator, e.g. "System.Byte[]" followed by
        // "System.Action`1[System.Boolean]".
        tempDic.Add(string.Format("{0}{1}", typeof(byte[]), typeof(Action<bool>)), new Dictionary<string, callBack_two<byte[], Action<bool>>>());
        tempDic.Add(string.Format("{0}{1}", typeof(string), typeof(Action<bool>)), new Dictionary<string, callBack_two<string, Action<bool>>>());
        tempDic.Add(string.Format("{0}{1}", typeof(string), typeof(byte[])), new Dictionary<string, callBack_two<string, byte[]>>());
        tempDic.Add(string.Format("{0}{1}", typeof(float), typeof(Action<bool>)), new Dictionary<string, callBack_two<float, Action<bool>>>());
        tempDic.Add(string.Format("{0}{1}", typeof(string), typeof(string)), new Dictionary<string, callBack_two<string, string>>());
        tempDic.Add(string.Format("{0}{1}", typeof(int), typeof(Action)), new Dictionary<string, callBack_two<int, Action>>());



        _callBackDic = tempDic;
    }
    //********无返回，单参******//
    /// <summary>
    /// 添加方法
    /// </summary>
    /// <param name="action">回调函数</param>
    public void AttachMethod<T>(callBack_one<T> action)
    {
        // If no table exists for T, TryGetValue yields null and the as-cast keeps it null, so the
        // registration is silently skipped with no log.
        Instance._callBackDic.TryGetValue(string.Format("{0}", typeof(T)), out object _oneCallBack);
        Dictionary<string, callBack_one<T>> _oneCallBack_Dic = _oneCallBack as Dictionary<string, callBack_one<T>>;
        if (_oneCallBack_Dic != null)
        {
            if (!_oneCallBack_Dic.ContainsKey(action.Method.Name))
            {
                _oneCallBack_Dic.Add(action.Method.Name, action);
            }
            else
            {
                Debug.Log(action.Method.Name + "注册失败，方法存在，重命名");
            }
        }
    }
    public void InvokeMethod<T>(string key, T parmeter)
    {
        // As in AttachMethod, an unsupported T does nothing, while a supported T with an unknown
        // key is logged.
        Instance._callBackDic.TryGetValue(string.Format("{0}", typeof(T)), out object _oneCallBack);
        Dictionary<string, callBack_one<T>> _oneCallBack_Dic = _oneCallBack as Dictionary<string, callBack_one<T>>;
        if (_oneCallBack_Dic != null)
        {
            if (_oneCallBack_Dic.ContainsKey(key))
            {
                _oneCallBack_Dic[key](parmeter);
            }
            else
            {
                Debug.Log(key + "方法不存在，重新注册。");
            }
        }
    }



    //**********双参无返回******//
    /// <summary>
    /// 添加方法
    /// </summary>
    /// <param name="action">回调函数</param>
    public void AttachMethod<T, D>(callBack_two<T, D> action)
    {
        // This uses the indexer, so a type pair without a table throws KeyNotFoundException rather
        // than being skipped as in the single-parameter overloads.
        Dictionary<string, callBack_two<T, D>> _oneCallBack_Dic = Instance._callBackDic[string.Format("{0}{1}", typeof(T), typeof(D))] as Dictionary<string, callBack_two<T, D>>;
        if (_oneCallBack_Dic != null)
        {
            if (!_oneCallBack_Dic.ContainsKey(action.Method.Name))
            {
                _oneCallBack_Dic.Add(action.Method.Name, action);
            }
            else
            {
                Debug.Log(action.Method.Name + "注册失败，方法存在，重命名");
            }
        }
    }
    public void InvokeMethod<T, D>(string key, T parmeterT, D parmeterD)
    {
        // This uses the same lookup as above: an unsupported pair throws, and an unknown key only
        // logs.
        Dictionary<string, callBack_two<T, D>> _oneCallBack_Dic = Instance._callBackDic[string.Format("{0}{1}", typeof(T), typeof(D))] as Dictionary<string, callBack_two<T, D>>;
        if (_oneCallBack_Dic != null)
        {
            if (_oneCallBack_Dic.ContainsKey(key))
            {
                _oneCallBack_Dic[key](parmeterT, parmeterD);
            }
            else
            {
                Debug.Log(key + "方法不存在，重新注册。");
            }
        }
    }
    /// <summary>
    /// The delegate is declared nested, so outside code names it SingletonManager.callBack_two.
    /// </summary>
    public delegate void callBack_two<T, D>(T t, D d);
}

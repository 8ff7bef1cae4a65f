/*
 * Keeps one IData holder per concrete type and routes updates to it, taking one lock around every
 * lookup. Holders are keyed by their runtime type, so GetData<T> and UpdateData<T> match only that
 * exact type. SubResponseFramesData is one such holder: it stores a ResponseFramesData and ignores
 * any other input.
 */
using DataSpace;
using ObvaFen.Testweb;
using System;
using System.Collections.Generic;


public class SubResponseFramesData : IData
{
    public ResponseFramesData responseFramesData { get; set; }

    public void UpdateData(object newData)
    {
        if (newData is ResponseFramesData)
        {
            responseFramesData = (ResponseFramesData)newData;
        }
    }
}

public class NewManageData
{
    private readonly Dictionary<Type, IData> _dataStorage = new Dictionary<Type, IData>();
    private readonly object _lock = new object();

    public NewManageData(IEnumerable<IData> dataTypes)
    {
        foreach (var dataType in dataTypes)
        {
            _dataStorage[dataType.GetType()] = dataType;
        }
    }

    public T GetData<T>() where T : class, IData
    {
        lock (_lock)
        {
            // This throws KeyNotFoundException when T was not registered.
            return _dataStorage[typeof(T)] as T;
        }
    }

    public void UpdateData<T>(object newData) where T : class, IData
    {
        lock (_lock)
        {
            if (_dataStorage.TryGetValue(typeof(T), out IData data))
            {
                data.UpdateData(newData);
            }
        }
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Named events between parts that do not hold each other. The names are in GlobalEventList.
/// </summary>
public class GlobalEventMgr
{
    private static GlobalEventMgr mInstance = new GlobalEventMgr();

    private Dictionary<string, Delegate> mListeners = new Dictionary<string, Delegate>();

    public static GlobalEventMgr Instance
    {
        get { return mInstance; }
    }

    public void AddListener<T>(string name, Action<T> listener)
    {
        Delegate d;
        mListeners.TryGetValue(name, out d);
        mListeners[name] = Delegate.Combine(d, listener);
    }

    public void RemoveListener<T>(string name, Action<T> listener)
    {
        Delegate d;
        if (mListeners.TryGetValue(name, out d))
        {
            mListeners[name] = Delegate.Remove(d, listener);
        }
    }

    /// <summary>
    /// Calls every listener of that name that takes a T.
    /// </summary>
    public void FireEvent<T>(string name, T value)
    {
        Delegate d;
        if (mListeners.TryGetValue(name, out d) && d is Action<T>)
        {
            ((Action<T>)d)(value);
        }
    }
}

/*
 * Keeps one multicast delegate per EventId. AddListener combines a callback into it, and
 * RemoveListener strips the callback out and drops the key once nothing is left. Dispatch invokes
 * whatever delegate is stored. The stored delegate must match the Dispatch overload used, either
 * Action or Action<T1, T2>; on a mismatch the as-cast gives null and nothing is called.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 地图事件
/// </summary>
public enum EventId
{
    SetTask,
    CancelTask,
    MoveFocus,
    Detected,
    Recover,
    ReBuild,
    OnDayPass,
    MapIconShowStateChange,
    ShowSquareNotice,
    HideSquareNotice,
    UpdateResources,
    LossArea,
}

/// <summary>
/// 地图事件分发：模型通知地图界面刷新。每个事件可有多个监听者
/// </summary>
public class MapEventManager : Singleton<MapEventManager>
{
    Dictionary<EventId, Delegate> m_dicListener = new Dictionary<EventId, Delegate>();

    public void AddListener(EventId id, Action callback)
    {
        Add(id, callback);
    }

    public void AddListener<T1, T2>(EventId id, Action<T1, T2> callback)
    {
        Add(id, callback);
    }

    public void RemoveListener(EventId id, Action callback)
    {
        Remove(id, callback);
    }

    public void RemoveListener<T1, T2>(EventId id, Action<T1, T2> callback)
    {
        Remove(id, callback);
    }

    public void Dispatch(EventId id)
    {
        Delegate d;
        if (m_dicListener.TryGetValue(id, out d))
        {
            Action callback = d as Action;
            if (callback != null)
            {
                callback();
            }
        }
    }

    public void Dispatch<T1, T2>(EventId id, T1 arg1, T2 arg2)
    {
        Delegate d;
        if (m_dicListener.TryGetValue(id, out d))
        {
            Action<T1, T2> callback = d as Action<T1, T2>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }
    }

    void Add(EventId id, Delegate callback)
    {
        Delegate d;
        m_dicListener.TryGetValue(id, out d);
        // For a new id TryGetValue leaves d null, and Delegate.Combine(null, callback) returns
        // callback alone. Combining delegates of different types throws, so one id cannot mix
        // signatures.
        m_dicListener[id] = Delegate.Combine(d, callback);
    }

    void Remove(EventId id, Delegate callback)
    {
        Delegate d;
        if (m_dicListener.TryGetValue(id, out d))
        {
            // Delegate.Remove takes out the last matching occurrence. When nothing remains it
            // returns null, and the key is then removed rather than left holding null.
            d = Delegate.Remove(d, callback);
            if (d == null)
            {
                m_dicListener.Remove(id);
            }
            else
            {
                m_dicListener[id] = d;
            }
        }
    }
}

// Stand-in for NGUI's EventDelegate (NGUI is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A call to a parameterless method: a delegate, or a method of a target found by name (public or
/// not). Target and method name are serialized, so a copy made by Instantiate calls the copied
/// target; a delegate whose target is not a MonoBehaviour is not copied, as in Unity.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] string mTypeName;
    public bool oneShot;

    [NonSerialized] Callback mCachedCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mMethodName = call.Method.Name;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>
    /// A layout's button may name only its handler's type: the object of that type is found when clicked.
    /// </summary>
    internal EventDelegate(string typeName, string methodName)
    {
        mTypeName = typeName;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return;
        }
        var target = mTarget != null || mTypeName == null ? mTarget : UnityEngine.Object.FindObjectOfType(Layout.FindType(mTypeName)) as MonoBehaviour;
        if (target != null)
        {
            Messages.Call(Messages.Find(target.GetType(), mMethodName, 0), target, null);
        }
    }

    bool Calls(Callback call)
    {
        return mCachedCallback == call
            || mTarget != null && call.Target as MonoBehaviour == mTarget && call.Method.Name == mMethodName;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>
    /// Adds the callback unless the list already calls it; a one-shot one is removed after it ran.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Calls(callback))
            {
                return del;
            }
        }
        var added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    /// <summary>
    /// Makes the callback the only one in the list.
    /// </summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Calls(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs every delegate of the list; a callee may change the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }
}

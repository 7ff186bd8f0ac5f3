using System;
using UnityEngine;

/// <summary>
/// The boss of a boss level (tag "Boss"); only one is in the scene.
/// </summary>
public class BossBase : MonoBehaviour
{
    public bool isDead = false;

    /// <summary>
    /// While true, shots only play the fire animation.
    /// </summary>
    public bool CantHit = false;

    protected static BossBase _inst = null;
    public static BossBase Instance
    {
        get { return _inst; }
    }

    protected virtual void OnEnable()
    {
        _inst = this;
    }

    protected virtual void OnDisable()
    {
        if (_inst == this)
        {
            _inst = null;
        }
    }

    /// <summary>
    /// The boss enters the field from outside.
    /// </summary>
    public virtual void FromOutSide()
    {
        throw new NotImplementedException();
    }

    public virtual void BeHit(float demage)
    {
        throw new NotImplementedException();
    }
}

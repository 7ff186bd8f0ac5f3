using System;
using UnityEngine;

/// <summary>
/// Drops buffs from the sky and keeps the one the player has; only one buff is on at a time.
/// </summary>
public class BuffController : MonoBehaviour
{
    protected Vector3 FlyBegin;
    protected Vector3 FlyEnd;
    protected BuffBase _currentBuff = null;

    protected static BuffController _inst = null;
    public static BuffController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<BuffController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__BuffController");
                    _inst = go.AddComponent<BuffController>();
                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    public BuffBase CurrentBuff
    {
        get { return _currentBuff; }
    }

    /// <summary>
    /// Where dropped buffs come from and fly to.
    /// </summary>
    public void SetFlyInfo(Vector3 begin, Vector3 end)
    {
        FlyBegin = begin;
        FlyEnd = end;
    }

    /// <summary>
    /// Sends a buff of this type flying from FlyBegin to FlyEnd, with a "BuffHitter" collider the
    /// player can shoot.
    /// </summary>
    public void BuffDropping(BuffGenerator.BuffType type)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The player shot a dropping buff: it becomes the current buff.
    /// </summary>
    public void OnDropBuffBeHited(Transform hitter)
    {
        throw new NotImplementedException();
    }

    public void ClearAllBuff()
    {
        if (_currentBuff != null)
        {
            BuffBase buff = _currentBuff;
            _currentBuff = null;
            buff.OnBuffRemove();
        }
    }

    void Update()
    {
        if (_currentBuff == null)
        {
            return;
        }
        _currentBuff.Update(GameTimer.Instance.DeltaTime);
        if (_currentBuff.IsFinished)
        {
            ClearAllBuff();
        }
    }
}

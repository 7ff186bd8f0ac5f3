using System;
using UnityEngine;

/// <summary>
/// The air strike: a plane flies over the scene and its bombs kill the ground enemies.
/// </summary>
public class AoeController : MonoBehaviour
{
    protected Vector3 FlyBegin;
    protected Vector3 FlyEnd;
    protected float DelayTime;
    protected float Interval;

    protected static AoeController _inst = null;
    public static AoeController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<AoeController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__AoeController");
                    _inst = go.AddComponent<AoeController>();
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

    /// <summary>
    /// Where the plane comes from and flies to.
    /// </summary>
    public void SetAoeFlyInfo(Vector3 begin, Vector3 end)
    {
        FlyBegin = begin;
        FlyEnd = end;
    }

    /// <summary>
    /// Seconds before the first bomb, and between bombs.
    /// </summary>
    public void SetAoeDelayInfo(float delayTime, float interval)
    {
        DelayTime = delayTime;
        Interval = interval;
    }

    /// <summary>
    /// Starts a strike: the bombs go through EnemyController.KillGroundEnemy and
    /// OperationController.PlayBombEff.
    /// </summary>
    public void DoAoeClicked()
    {
        throw new NotImplementedException();
    }
}

using System.Collections.Generic;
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

    /// <summary>
    /// How fast the plane flies, and how far from the ground point under it a bomb kills.
    /// </summary>
    protected const float PlaneSpeed = 30f;
    protected const float BombRadius = 20f;

    /// <summary>
    /// A plane in the air: the strike's number (a boss takes one hit a strike), and the game time
    /// to its next bomb.
    /// </summary>
    protected class Strike
    {
        public StaticFlyObject Plane;
        public int AoeId;
        public float NextBomb;
    }

    protected List<Strike> Strikes = new List<Strike>();
    protected int StrikeCount = 0;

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
    /// Starts a strike: the plane ("AoePlane") flies from FlyBegin to FlyEnd and, from DelayTime
    /// on, drops a bomb every Interval until it arrives. The bombs go through
    /// EnemyController.KillGroundEnemy and OperationController.PlayBombEff.
    /// </summary>
    public void DoAoeClicked()
    {
        GameObject go = new GameObject("AoePlane");
        StaticFlyObject plane = go.AddComponent<StaticFlyObject>();
        plane.SetFlyInfo(FlyBegin, FlyEnd, PlaneSpeed);
        plane.SetModel("AoePlane");
        Strikes.Add(new Strike() { Plane = plane, AoeId = StrikeCount++, NextBomb = DelayTime });
    }

    void Update()
    {
        float dt = GameTimer.Instance.DeltaTime;
        for (int i = Strikes.Count - 1; i >= 0; i--)
        {
            Strike strike = Strikes[i];
            if (!strike.Plane)
            {
                Strikes.RemoveAt(i);
                continue;
            }
            strike.NextBomb -= dt;
            if (strike.NextBomb <= 0f)
            {
                strike.NextBomb += Interval;
                // The battle scenes' ground is at height 0.
                Vector3 ground = strike.Plane.transform.position;
                ground.y = 0f;
                EnemyController.Instance.KillGroundEnemy(ground, BombRadius, false, strike.AoeId);
                OperationController.Instance.PlayBombEff();
            }
        }
    }
}

using System;
using AutoGenerator;
using UnityEngine;

/// <summary>
/// A soldier on the ground: RouteWayPoint creates it, sets EnemyData and Wave, then calls
/// ResetEnemyData and BeginRoute. It walks its route, attacks the player and dies.
/// </summary>
public class GroundEnemyAIBase : PauseAbleBase
{
    public CommonEnemyData EnemyData;
    public int Wave;

    /// <summary>
    /// Speed factor on the table's MoveSpeed: 1 normally, lower while frost is on.
    /// </summary>
    public float Speed = 1f;

    /// <summary>
    /// How far the body reaches from its centre; the police dog stops this far away.
    /// </summary>
    public float Radius;

    /// <summary>
    /// The point shots and the police dog aim at.
    /// </summary>
    public Transform AimCenter;

    /// <summary>
    /// Loads the model from ResourceRecycler and fills health and speeds from EnemyData.
    /// </summary>
    public virtual void ResetEnemyData()
    {
        throw new NotImplementedException();
    }

    public virtual void BeginRoute(RouteWayPoint.RouteWayInfo route)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows or hides the mark of the enemy under the sight.
    /// </summary>
    public virtual void SetAiming(bool isAiming)
    {
        throw new NotImplementedException();
    }

    public override void OnDemage(float demage, bool isHitDirect, bool isHeadHit)
    {
        throw new NotImplementedException();
    }

    public override void OnPause()
    {
        throw new NotImplementedException();
    }

    public override void OnResume()
    {
        throw new NotImplementedException();
    }
}

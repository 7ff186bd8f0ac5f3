using System;
using AutoGenerator;
using UnityEngine;

/// <summary>
/// A flying enemy: RouteWayPoint creates it, sets EnemyData, calls OnSpawn and then gives it its
/// flight line.
/// </summary>
public class AirEnemyInstance : PauseAbleBase
{
    public AirEnemyData EnemyData;

    /// <summary>
    /// Loads the model and fills health from EnemyData.
    /// </summary>
    public void OnSpawn()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Flies along line for totalFlyTime seconds at the pace of curve, attacking the player
    /// between beginAttackTime and endAttackTime.
    /// </summary>
    public void SetAirLine(iTween.CRSpline line, float totalFlyTime, float beginAttackTime, float endAttackTime, AnimationCurve curve, MovePath.TowardsControlType towards)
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

using System;
using UnityEngine;

/// <summary>
/// The alien boss of the UFO levels: it jumps between RouteWayUFO's boss points instead of
/// walking a route.
/// </summary>
public class AlienBossAI : GroundEnemyAIBase
{
    /// <summary>
    /// The air strike that hit it last; EnemyController.KillGroundEnemy lets each strike hit once.
    /// </summary>
    public int LastAoeId = -1;

    /// <summary>
    /// Starts at RouteWayUFO.AlienBossStartPos and moves on through GetAlienBossPt.
    /// </summary>
    public override void BeginRoute(RouteWayPoint.RouteWayInfo route)
    {
        throw new NotImplementedException();
    }
}

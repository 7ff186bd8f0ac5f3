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
    /// Seconds it fights at a point before it jumps on, how long a jump takes and how high it goes.
    /// </summary>
    protected const float StandTime = 6f;
    protected const float JumpTime = 1f;
    protected const float JumpHeight = 4f;

    protected int PtIdx;
    protected float Standing;
    protected bool IsJumping = false;
    protected Vector3 JumpFrom;
    protected Vector3 JumpTo;

    /// <summary>
    /// Starts at RouteWayUFO.AlienBossStartPos and moves on through GetAlienBossPt.
    /// </summary>
    public override void BeginRoute(RouteWayPoint.RouteWayInfo route)
    {
        transform.position = (RouteWayPoint.Instance as RouteWayUFO).AlienBossStartPos;
        PtIdx = 0;
        OnRouteEnd();
    }

    protected override void Update()
    {
        if (State == AIState.Die)
        {
            base.Update();
            return;
        }
        if (IsJumping)
        {
            StateTime += GameTimer.Instance.DeltaTime;
            float t = Mathf.Min(1f, StateTime / JumpTime);
            transform.position = Vector3.Lerp(JumpFrom, JumpTo, t) + Vector3.up * (JumpHeight * 4f * t * (1f - t));
            if (t >= 1f)
            {
                Land();
            }
            return;
        }
        base.Update();
        Standing += GameTimer.Instance.DeltaTime;
        if (State != AIState.Die && Standing >= StandTime)
        {
            Jump();
        }
    }

    protected void Jump()
    {
        Vector3 pt;
        (RouteWayPoint.Instance as RouteWayUFO).GetAlienBossPt(PtIdx, out pt, out PtIdx);
        JumpFrom = transform.position;
        JumpTo = pt;
        IsJumping = true;
        StateTime = 0f;
        PlayAnim("run", EnemyData.AnimationSpeed_Run);
    }

    /// <summary>
    /// Faces the player and readies its gun again.
    /// </summary>
    protected void Land()
    {
        IsJumping = false;
        Standing = 0f;
        ReadyFacingPlayer();
    }
}

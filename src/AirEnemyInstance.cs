using AutoGenerator;
using UnityEngine;

/// <summary>
/// A flying enemy: RouteWayPoint creates it, sets EnemyData, calls OnSpawn and then gives it its
/// flight line. It flies the line again and again until it is shot down.
/// </summary>
public class AirEnemyInstance : PauseAbleBase
{
    public AirEnemyData EnemyData;

    protected iTween.CRSpline Line;
    protected float TotalFlyTime;
    protected float BeginAttackTime;
    protected float EndAttackTime;
    protected AnimationCurve Curve;
    protected MovePath.TowardsControlType Towards;
    protected float FlyTime;
    protected float AttackTimer;
    protected float DeadTimer;

    /// <summary>
    /// Loads the model and fills health from EnemyData.
    /// </summary>
    public void OnSpawn()
    {
        LoadModel(EnemyData.Model);
        Hp = EnemyData.HP;
        PlayAnim("fly", EnemyData.AnimationSpeed);
        EnemyController.Instance.AddEnemyInScene(this);
    }

    /// <summary>
    /// Flies along line for totalFlyTime seconds at the pace of curve, attacking the player
    /// between beginAttackTime and endAttackTime.
    /// </summary>
    public void SetAirLine(iTween.CRSpline line, float totalFlyTime, float beginAttackTime, float endAttackTime, AnimationCurve curve, MovePath.TowardsControlType towards)
    {
        Line = line;
        TotalFlyTime = totalFlyTime;
        BeginAttackTime = beginAttackTime;
        EndAttackTime = endAttackTime;
        Curve = curve;
        Towards = towards;
        FlyTime = 0f;
        transform.position = Line.Interp(0f);
    }

    public override void OnDemage(float demage, bool isHitDirect, bool isHeadHit)
    {
        if (TakeDemage(demage, EnemyData.DropCoin))
        {
            PlayAnim(EnemyData.DeadAnimation, EnemyData.AnimationSpeed);
            AudioManager.Instance.PlayClip("boom_big_0", AudioManager.AudioType.sfx);
        }
    }

    void Update()
    {
        float dt = GameTimer.Instance.DeltaTime;
        if (IsDead)
        {
            // It falls while its death plays.
            DeadTimer += dt;
            transform.position += Vector3.down * EnemyData.MoveSpeed * dt;
            if (DeadTimer >= EnemyData.DeadTime)
            {
                Remove();
            }
            return;
        }
        if (Line == null)
        {
            return;
        }
        FlyTime += dt;
        if (FlyTime >= TotalFlyTime)
        {
            FlyTime -= TotalFlyTime;
        }
        Vector3 next = Line.Interp(Mathf.Clamp01(Curve.Evaluate(FlyTime / TotalFlyTime)));
        if (Towards == MovePath.TowardsControlType.TowardsMoveFront && next != transform.position)
        {
            transform.LookAt(next);
        }
        transform.position = next;
        if (FlyTime >= BeginAttackTime && FlyTime <= EndAttackTime)
        {
            AttackTimer += dt;
            if (AttackTimer >= EnemyData.AttackInterval)
            {
                AttackTimer = 0f;
                Shoot(EnemyData.Dph, EnemyData.HitRate);
            }
        }
    }
}

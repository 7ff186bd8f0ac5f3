using AutoGenerator;
using UnityEngine;

/// <summary>
/// A soldier on the ground: RouteWayPoint creates it, sets EnemyData and Wave, then calls
/// ResetEnemyData and BeginRoute. It walks its route, attacks the player and dies.
/// </summary>
public class GroundEnemyAIBase : PauseAbleBase
{
    protected enum AIState
    {
        Run,
        Ready,
        Attack,
        Die
    }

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

    protected AIState State;
    protected Vector3 RouteEnd;
    protected float StateTime;
    protected GameObject AimMark;
    protected ResourcePaire DeathEff;

    /// <summary>
    /// Loads the model from ResourceRecycler and fills health and speeds from EnemyData.
    /// </summary>
    public virtual void ResetEnemyData()
    {
        LoadModel(EnemyData.Model);
        Transform model = Model.GameObj.transform;
        AimCenter = model.Find("AimCenter");
        AimMark = model.Find("AimMark").gameObject;
        AimMark.SetActive(false);
        Vector3 body = model.Find("Body").lossyScale;
        Radius = Mathf.Max(body.x, body.z) * 0.5f;
        Hp = EnemyData.HP;
        Speed = 1f;
        IsDead = false;
        EnemyController.Instance.AddEnemyInScene(this);
    }

    public virtual void BeginRoute(RouteWayPoint.RouteWayInfo route)
    {
        transform.position = route.Begin;
        RouteEnd = route.End;
        transform.LookAt(RouteEnd);
        State = AIState.Run;
        PlayAnim("run", EnemyData.AnimationSpeed_Run);
    }

    /// <summary>
    /// Shows or hides the mark of the enemy under the sight.
    /// </summary>
    public virtual void SetAiming(bool isAiming)
    {
        if (AimMark)
        {
            AimMark.SetActive(isAiming);
        }
    }

    public override void OnDemage(float demage, bool isHitDirect, bool isHeadHit)
    {
        if (!TakeDemage(demage, EnemyData.DropCoin))
        {
            return;
        }
        SetAiming(false);
        State = AIState.Die;
        StateTime = 0f;
        PlayAnim("die", EnemyData.AnimationSpeed_Die);
        // Rifles leave the soldier's cry, cannons and lasers their own death effect.
        switch (WeaponController.Instance.CurrWeaponType)
        {
            case WeaponType.Rifle:
                AudioManager.Instance.PlayClip(EnemyData.RifleDeadSound, AudioManager.AudioType.sfx);
                break;
            case WeaponType.Cannon:
                DeathEff = ResourceRecycler.Instance.CreateEffect(EnemyData.CannonDeathEff, transform.position, Quaternion.identity, Vector3.one, true, null);
                break;
            default:
                DeathEff = ResourceRecycler.Instance.CreateEffect(EnemyData.LaserDeathEff, transform.position, Quaternion.identity, Vector3.one, true, null);
                break;
        }
    }

    protected virtual void Update()
    {
        float dt = GameTimer.Instance.DeltaTime;
        StateTime += dt;
        switch (State)
        {
            case AIState.Run:
                transform.position = Vector3.MoveTowards(transform.position, RouteEnd, EnemyData.MoveSpeed * Speed * dt);
                if (transform.position == RouteEnd)
                {
                    OnRouteEnd();
                }
                break;
            case AIState.Ready:
                if (StateTime >= EnemyData.Duration_Ready)
                {
                    State = AIState.Attack;
                    StateTime = EnemyData.Duration_Attack;
                }
                break;
            case AIState.Attack:
                if (StateTime >= EnemyData.Duration_Attack)
                {
                    StateTime = 0f;
                    PlayAnim("attack", EnemyData.AnimationSpeed_Attack);
                    string[] sounds = { EnemyData.ShootSound, EnemyData.ShootSound2, EnemyData.ShootSound3 };
                    AudioManager.Instance.PlayClip(sounds[Random.Range(0, sounds.Length)], AudioManager.AudioType.sfx);
                    Shoot(EnemyData.Dph, EnemyData.HitRate);
                }
                break;
            case AIState.Die:
                if (StateTime >= EnemyData.Duration_Die)
                {
                    ResourceRecycler.Instance.SafeDestroyEff(ref DeathEff);
                    Remove();
                }
                break;
        }
    }

    /// <summary>
    /// At the end of its route it turns to the player and readies its gun; the police dog may
    /// take it on now.
    /// </summary>
    protected void OnRouteEnd()
    {
        ReadyFacingPlayer();
        if (PoliceDogController.IsExist())
        {
            PoliceDogController.Instance.checkEnemyIsAssailable(this);
        }
    }

    /// <summary>
    /// Turns to the player and readies its gun.
    /// </summary>
    protected void ReadyFacingPlayer()
    {
        Vector3 player = Camera.main.transform.position;
        player.y = transform.position.y;
        transform.LookAt(player);
        State = AIState.Ready;
        StateTime = 0f;
        PlayAnim("ready", EnemyData.AnimationSpeed_Ready);
    }
}

using UnityEngine;

/// <summary>
/// The boss of a boss level (tag "Boss"); only one is in the scene. EnemyController makes it when
/// the last common enemy dies. It comes in from outside to StandPos, then hurts the player now and
/// then; its health shows as three bars of a third each, and its death wins the level.
/// </summary>
public class BossBase : MonoBehaviour
{
    public bool isDead = false;

    /// <summary>
    /// While true, shots only play the fire animation.
    /// </summary>
    public bool CantHit = false;

    public float MaxHp = 1000f;

    /// <summary>
    /// Where it stops after coming in, and its speed on the way.
    /// </summary>
    public Vector3 StandPos;
    public float MoveSpeed = 5f;

    /// <summary>
    /// False when something else (Boss 1's tornado) calls FromOutSide.
    /// </summary>
    public bool ComeInAtStart = true;

    /// <summary>
    /// At its place it hurts the player by Dph every AttackInterval seconds.
    /// </summary>
    public float Dph = 5f;
    public float AttackInterval = 3f;

    protected float Hp;
    protected bool IsComing = false;
    protected bool IsReady = false;
    protected float AttackTime;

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

    protected virtual void Start()
    {
        Hp = MaxHp;
        RefreshHp();
        if (ComeInAtStart)
        {
            FromOutSide();
        }
    }

    /// <summary>
    /// The boss enters the field from outside; it cannot be hit until it stands at StandPos. The
    /// player may aim again.
    /// </summary>
    public virtual void FromOutSide()
    {
        CantHit = true;
        IsComing = true;
        if (BossData.Instance)
        {
            BossData.Instance.CantTouch = false;
        }
        transform.LookAt(new Vector3(StandPos.x, transform.position.y, StandPos.z));
    }

    protected virtual void Update()
    {
        if (isDead)
        {
            return;
        }
        float dt = GameTimer.Instance.DeltaTime;
        if (IsComing)
        {
            transform.position = Vector3.MoveTowards(transform.position, StandPos, MoveSpeed * dt);
            if (transform.position == StandPos)
            {
                IsComing = false;
                IsReady = true;
                CantHit = false;
                Vector3 player = Camera.main.transform.position;
                player.y = transform.position.y;
                transform.LookAt(player);
            }
        }
        else if (IsReady)
        {
            AttackTime += dt;
            if (AttackTime >= AttackInterval)
            {
                AttackTime = 0f;
                EnemyBase.HurtPlayer(Dph);
            }
        }
    }

    /// <summary>
    /// A shot's damage (WeaponController already halved it); the last one wins the level.
    /// </summary>
    public virtual void BeHit(float demage)
    {
        if (isDead || CantHit)
        {
            return;
        }
        Hp = Mathf.Max(0f, Hp - demage);
        RefreshHp();
        if (Hp > 0f)
        {
            return;
        }
        isDead = true;
        foreach (Collider box in GetComponentsInChildren<Collider>())
        {
            box.enabled = false;
        }
        EnemyController.Instance.RefreshLevelProcess();
        EnemyController.Instance.WinBattle();
    }

    /// <summary>
    /// The bar of the third now being lost, and the health left in percent.
    /// </summary>
    protected void RefreshHp()
    {
        float third = MaxHp / 3f;
        int idx = Mathf.Min(3, Mathf.FloorToInt((MaxHp - Hp) / third) + 1);
        UIBattleManager.Instance.SetBossHpInfo(idx, (Hp - (3 - idx) * third) / third);
        UIBattleManager.Instance.SetBossHpProc(Hp / MaxHp);
    }
}

using UnityEngine;

/// <summary>
/// An enemy that EnemyController keeps and counts: its model, its health, its shots at the player
/// and what its death pays.
/// </summary>
public abstract class EnemyBase : HitAble
{
    public float Hp;
    protected bool IsDead = false;
    protected ResourcePaire Model;
    protected Animation ModelAnim;
    /// <summary>
    /// Adds HitRate a shot; each whole one is a shot that hits the player.
    /// </summary>
    protected float HitCounter;

    protected void LoadModel(string name)
    {
        Model = ResourceRecycler.Instance.CreateModel(name, Vector3.zero, Quaternion.identity, Vector3.one, true, transform);
        ModelAnim = Model.GameObj.GetComponent<Animation>();
        // A model from the pool may come from a dead enemy.
        foreach (Collider box in Model.GameObj.GetComponentsInChildren<Collider>(true))
        {
            box.enabled = true;
        }
    }

    protected void PlayAnim(string name, float speed)
    {
        if (ModelAnim && ModelAnim[name] != null)
        {
            ModelAnim[name].speed = speed;
            ModelAnim.Play(name);
        }
    }

    /// <summary>
    /// Takes the damage; true once, when it kills. The killed enemy leaves EnemyController at once,
    /// pays its coins and counts for the combo.
    /// </summary>
    protected bool TakeDemage(float demage, int coin)
    {
        if (IsDead)
        {
            return false;
        }
        Hp -= demage;
        if (Hp > 0f)
        {
            return false;
        }
        IsDead = true;
        foreach (Collider box in GetComponentsInChildren<Collider>())
        {
            box.enabled = false;
        }
        // The overlay's coin number adds up what the kills of this battle paid.
        EnemyController.Instance.DropCoin += coin;
        Player.Instance.Coin += coin;
        UIBattleManager ui = UIBattleManager.Instance;
        ui.GetComponentInChildren<BattleCoinScaler>().Begin();
        ui.GetComponentInChildren<IconNumber>().refreshNumber(EnemyController.Instance.DropCoin);
        EnemyController.Instance.AddComboCount();
        EnemyController.Instance.RemoveEnemyInScene(this);
        EnemyController.Instance.RefreshLevelProcess();
        // One kill in five, on average, drops a buff from the sky.
        if (Random.value < 0.2f)
        {
            EnemyController.Instance.CheckBuffGen();
        }
        return true;
    }

    /// <summary>
    /// One shot at the player: HitRate of the shots hit for demage.
    /// </summary>
    protected void Shoot(float demage, float hitRate)
    {
        HitCounter += hitRate;
        if (HitCounter >= 1f)
        {
            HitCounter -= 1f;
            HurtPlayer(demage);
        }
    }

    /// <summary>
    /// Lowers the player's health with the bar and blood on screen; at none the battle is lost:
    /// the failed view with its revive the first time, the mission-failed view after a revive.
    /// </summary>
    public static void HurtPlayer(float demage)
    {
        BuffBase buff = BuffController.Instance.CurrentBuff;
        if (Player.Instance.Hp <= 0 || EnemyController.Instance.IsBattleEnd || buff != null && buff.Type == BuffGenerator.BuffType.Immune)
        {
            return;
        }
        Player.Instance.Hp -= demage;
        UIBattleManager ui = UIBattleManager.Instance;
        ui.RefreshPlayerHp();
        ui.BeginBloodEffect();
        ScreenBloodEffect.Instance.showBloodEffect();
        if (Player.Instance.Hp > 0)
        {
            return;
        }
        Statistical.Instance.finishLevel(SceneLoader.Instance.CurrentLevel, Player.Instance.LastEquipedWeapon, false);
        if (Player.Instance.ReviveTimes == 0)
        {
            GameTimer.Instance.OnPause();
            (ui.GetView(ViewType.ChallengFailed) as ViewChallengFailed).Show();
        }
        else
        {
            ui.isMissionFailed = true;
            (ui.GetView(ViewType.MissionFailed) as ViewMissionFailed).Show();
        }
    }

    /// <summary>
    /// The model goes back to the recycler and the enemy is gone.
    /// </summary>
    protected void Remove()
    {
        ResourceRecycler.Instance.SafeDestroyModel(ref Model);
        Destroy(gameObject);
    }
}

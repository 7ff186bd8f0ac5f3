/// <summary>
/// ChangeWeapon: lends the trial weapon for 15 seconds, with the time left on the overlay, then
/// gives the player's own weapon back.
/// </summary>
public class BuffChangeWeapon : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.ChangeWeapon; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        TotalTime = 15;
        TimePassed = 0;
        UIBattleManager ui = UIBattleManager.Instance;
        ui.ChangeWeaponRoot.gameObject.SetActive(true);
        ui.ChangeCoolDown.fillAmount = 1f;
        WeaponController.Instance.SetTrialWeapons();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        UIBattleManager.Instance.ChangeCoolDown.fillAmount = 1 - TimePassed / TotalTime;
    }

    public override void OnBuffRemove()
    {
        base.OnBuffRemove();
        UIBattleManager.Instance.ChangeWeaponRoot.gameObject.SetActive(false);
        Player.Instance.SetTrialWeapons(false);
        WeaponController.Instance.DoChangeWeapon();
    }
}

/// <summary>
/// Rampage: for 10 seconds the weapon fires ten times faster (WeaponController.TriggerInterval) and
/// looks gold.
/// </summary>
public class BuffRampage : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Rampage; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        TotalTime = 10;
        TimePassed = 0;
        UIBattleManager.Instance.PlayRampageEff();
        WeaponInstance weapon = WeaponController.Instance.CurrWeaponCache;
        if (weapon)
        {
            weapon.ChangeToGold();
        }
    }

    public override void OnBuffRemove()
    {
        base.OnBuffRemove();
        UIBattleManager.Instance.DisableRampageEff();
        WeaponController.Instance.ChangeToNormal();
    }
}

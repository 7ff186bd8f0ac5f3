/// <summary>
/// Immune: for 10 seconds the enemies' shots do no harm (EnemyBase.HurtPlayer), under a shield.
/// </summary>
public class BuffImmune : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Immune; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        TotalTime = 10;
        TimePassed = 0;
        UIBattleManager.Instance.PlayImmuneEff();
    }

    public override void OnBuffRemove()
    {
        base.OnBuffRemove();
        UIBattleManager.Instance.DisableImmuneEff();
    }
}

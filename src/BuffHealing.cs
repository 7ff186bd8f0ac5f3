/// <summary>
/// Healing: brings the player's health back to full at once.
/// </summary>
public class BuffHealing : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Healing; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        Player.Instance.Hp = SceneLoader.PlayerInitHp;
        UIBattleManager.Instance.RefreshPlayerHp();
        UIBattleManager.Instance.PlayHealingEff();
        this.Finished();
    }
}

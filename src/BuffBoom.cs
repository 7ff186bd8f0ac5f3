/*
 * A one-shot buff: starting it plays an explosion sound, cuts the player's HP to a tenth,
 * refreshes the HP bar and finishes at once.
 */
using UnityEngine;

public class BuffBoom : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Boom; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        AudioManager.Instance.PlayClip("boom_big_0", AudioManager.AudioType.sfx);
        // For example, 200 HP becomes 20.
        Player.Instance.Hp *= 0.1f;
        UIBattleManager.Instance.RefreshPlayerHp();
        this.Finished();
    }
}

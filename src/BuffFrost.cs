/*
 * A timed frost buff: starting it sets a 10-long duration, starts a one-shot and a looping sound,
 * shows the frost effect and registers with the enemy controller. Removal stops the loop and
 * undoes both registrations.
 */
using UnityEngine;

public class BuffFrost : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Frost; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        AudioManager.Instance.PlayClip("egg_slow_01", AudioManager.AudioType.sfx, false, 1);
        // This looping clip keeps playing until OnBuffRemove stops it by the same name.
        AudioManager.Instance.PlayClip("egg_slow_02", AudioManager.AudioType.sfx, true, 1);
        // Both values are set on every start, so each application runs the full duration.
        TotalTime = 10;
        TimePassed = 0;
        UIBattleManager.Instance.PlayFrostEff();
        EnemyController.Instance.FrostBuffApply(this);
    }

    public float Speed
    {
        get { return 0.5f; }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    public override void OnBuffRemove()
    {
        base.OnBuffRemove();
        AudioManager.Instance.StopClip("egg_slow_02");
        EnemyController.Instance.ForstBuffRemove();
        UIBattleManager.Instance.DisableFrostEff();
    }

}

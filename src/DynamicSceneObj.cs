using UnityEngine;

/// <summary>
/// A living thing of the scene (an animal) that shots can hit. Each hit costs it
/// StaticData.DynamicObjectHurtPerHit; it shows the state its health has come to (States, by
/// StaticData.DynamicObjStateChangeHpLevel) and at none it explodes and kills the ground enemies
/// in StaticData.DynamicObjectExploreRange.
/// </summary>
public class DynamicSceneObj : HitAble
{
    public GameObject[] States;

    protected float Hp = StaticData.DynamicObjectHp;

    public int State
    {
        get
        {
            int state = 0;
            while (state < States.Length - 1 && Hp <= StaticData.DynamicObjStateChangeHpLevel[state + 1])
            {
                state++;
            }
            return state;
        }
    }

    public override void OnDemage(float demage, bool isHitDirect, bool isHeadHit)
    {
        if (Hp <= 0f)
        {
            return;
        }
        Hp -= StaticData.DynamicObjectHurtPerHit;
        int state = State;
        for (int i = 0; i < States.Length; i++)
        {
            States[i].SetActive(i == state);
        }
        if (Hp <= 0f)
        {
            OperationController.Instance.PlayBombEff();
            EnemyController.Instance.KillGroundEnemy(transform.position, StaticData.DynamicObjectExploreRange, false);
            gameObject.SetActive(false);
        }
    }
}

/*
 * Keeps the list of enemies the police dog may attack and hands the dog random picks from it.
 * Enemies are offered through checkEnemyIsAssailable and kept only if they are near enough to the
 * main camera. removeAssailableEnemy drops an enemy and makes the dog choose again. init must run
 * before any check, because it sets the camera transform and sets up the dog.
 */
using UnityEngine;
using System.Collections.Generic;

//单例
public class PoliceDogController : MonoBehaviour {

    private static PoliceDogController _Instance = null;
    public static PoliceDogController Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject gObj = new GameObject("__PoliceDogController");
                _Instance = gObj.AddComponent<PoliceDogController>();
            }
            return _Instance;
        }
    }
    protected void OnDestroy()
    {
        if (this == _Instance)
        {
            _Instance = null;
        }
    }
    //外部检查是否存在
    public static bool IsExist()
    {
        return _Instance != null;
    }


    private Transform mainCameraTransform;
    private List<GroundEnemyAIBase> assailableEnemyList = new List<GroundEnemyAIBase>();
    /// <summary>
    /// Compared against a squared distance, so the reach is about 18.7 units, the square root of
    /// 350.
    /// </summary>
    private float attackSqrDistance = 350f;
    //外部调用
    public void init()
    {
        PoliceDogAI.Instance.init();
        mainCameraTransform = Camera.main.transform;
    }

    //获取随机的可攻击目标
    public GroundEnemyAIBase getAssailableEnemy()
    {
        GroundEnemyAIBase ai=null;
        if (assailableEnemyList.Count > 0)
        {
            int randomIndex=UnityEngine.Random.Range(0,assailableEnemyList.Count);
            ai = assailableEnemyList[randomIndex];
        }
        return ai;
    }
    //检测是否是可攻击目标
    public void checkEnemyIsAssailable(GroundEnemyAIBase enemy)
    {
        float sqrDistance = Vector3.SqrMagnitude(enemy.AimCenter.position - mainCameraTransform.position);
        if (sqrDistance <= attackSqrDistance)
        {
            assailableEnemyList.Add(enemy);
        }
    }
    //移除可攻击目标
    public void removeAssailableEnemy(GroundEnemyAIBase enemy)
    {
        assailableEnemyList.Remove(enemy);
        // Makes the dog pick a new random target, or head back to its start point when the list is
        // empty.
        PoliceDogAI.Instance.changeTarget();
    }
}

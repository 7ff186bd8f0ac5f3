using UnityEngine;
using System.Collections;

public class PoliceDogAI : MonoBehaviour
{
    public Animation DogAnimation;
    public float idelAnimSpeed = 1.0f;
    public float attackAnimSpeed = 1f;
    public float moveAnimSpeed = 1f;
    public float dogIdelInterval = 1f;
    public float moveSpeed = 1f;
    public float attackInterval = 1f;
    public float attackDelayTime = 1f;

    private float waitIdelTime = 0.0f;
    private float waitAttackTime = 0f;
    private float currentAnimSpeed = 1f;
    private string[] idelAnims = { "Ready", "Ready2" };
    private float attackDamage = 100f;
    private string currentIdelAnim = "Ready";

    private Transform beginTransform;
    private Transform myTransform;

    private DogAIState state;
    private GroundEnemyAIBase target;

    private int idelReadyCount = 2;
    private GroundEnemyAIBase waitAttackTarget;

    //单例
    private static PoliceDogAI _Instance = null;
    public static PoliceDogAI Instance
    {
        get
        {
            if (_Instance == null)
            {
                //载入预设
                GameObject res = Resources.Load<GameObject>("DynamicResource/Model/Ch_Dog_01");
                GameObject gObj = Instantiate(res) as GameObject;
                _Instance = gObj.GetComponent<PoliceDogAI>();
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
    //外部调用
    public void init()
    {
        target = null;
        beginTransform = RouteWayPoint.Instance.PoliceDogBeginPosition;
        myTransform = transform;
        myTransform.parent = PoliceDogController.Instance.transform;
        myTransform.position = beginTransform.position;
        myTransform.rotation = beginTransform.rotation;
        attackDamage = SceneLoader.Instance.CurrentCfgData.DogAttack;
        float scale = SceneLoader.Instance.CurrentCfgData.DogSize;
        myTransform.localScale = new Vector3(scale, scale, scale);
        changeState(DogAIState.Idle);
    }


    protected void Update()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }
        switch (state)
        {
            case DogAIState.Idle:
                changeIdelAnim();
                checkAttackTarget();
                break;
            case DogAIState.MoveToTarget:
                moveToTarget();
                break;
            case DogAIState.MoveToPlayer:
                moveToPlayer();
                break;
            case DogAIState.AttackTarget:
                attackTarget();
                break;
        }
    }

    #region
    //重置数据
    public virtual void resetInfo()
    {
        waitAttackTarget = null;
        waitIdelTime = 0f;
        waitAttackTime = 0f;
    }
    //转换状态
    public virtual void changeState(DogAIState newState)
    {
        state = newState;
        resetInfo();
        switch (state)
        {
            case DogAIState.Idle:
                idelReadyCount = 2;
                currentAnimSpeed = idelAnimSpeed;
                DogAnimation["Ready"].speed = currentAnimSpeed;
                DogAnimation["Ready2"].speed = currentAnimSpeed;
                DogAnimation.CrossFade(currentIdelAnim);
                break;
            case DogAIState.MoveToTarget:
                currentAnimSpeed = moveAnimSpeed;
                DogAnimation["Run"].speed = currentAnimSpeed;
                DogAnimation.CrossFade("Run");
                break;
            case DogAIState.MoveToPlayer:
                currentAnimSpeed = moveAnimSpeed;
                DogAnimation["Run"].speed = currentAnimSpeed;
                DogAnimation.CrossFade("Run");
                myTransform.LookAt(beginTransform);
                break;
            case DogAIState.AttackTarget:
                currentAnimSpeed = attackAnimSpeed;
                DogAnimation["Attack"].speed = currentAnimSpeed;
                waitAttackTime = attackInterval;
                break;
        }
    }
    //改变待机动作
    public virtual void changeIdelAnim()
    {
        waitIdelTime += GameTimer.Instance.DeltaTime;
        if (waitIdelTime >= dogIdelInterval)
        {
            int randomIndex = 0;
            if (idelReadyCount == 0)
            {
                randomIndex = UnityEngine.Random.Range(0, 15);
                randomIndex = randomIndex > 11 ? 1 : 0;
                if (randomIndex == 1)
                {
                    idelReadyCount = 2;
                }
            }
            else
            {
                idelReadyCount--;
            }
            string newIdelAnim = idelAnims[randomIndex];
            if (!newIdelAnim.Equals(currentIdelAnim))
            {
                currentIdelAnim = newIdelAnim;
                DogAnimation.CrossFade(currentIdelAnim);
            }
            waitIdelTime = 0f;
        }
    }
    //检查是否有可攻击目标
    public virtual void checkAttackTarget()
    {
        target = PoliceDogController.Instance.getAssailableEnemy();
        if (target != null)
        {
            changeState(DogAIState.MoveToTarget);
        }
    }
    //重新获取目标
    public virtual void changeTarget()
    {
        resetInfo();
        target = PoliceDogController.Instance.getAssailableEnemy();
        if (target != null)
        {
            if (state == DogAIState.AttackTarget)
            {
                changeState(DogAIState.MoveToTarget);
            }
        }
        else
        {
            changeState(DogAIState.MoveToPlayer);
        }
    }
    //移动到目标
    public virtual void moveToTarget()
    {
        myTransform.LookAt(target.transform);
        float distance = Vector3.Distance(target.transform.position, myTransform.position);
        if (distance <= target.Radius + 1f)
        {
            changeState(DogAIState.AttackTarget);
        }
        else
        {
            Vector3 dir = target.transform.position - myTransform.position;
            Vector3 transformOffset = dir.normalized * moveSpeed * GameTimer.Instance.DeltaTime;
            transformOffset.y = 0;
            myTransform.position += transformOffset;
        }
    }
    //返回基地
    public virtual void moveToPlayer()
    {
        float distance = Vector3.Distance(beginTransform.position, myTransform.position);
        if (distance <= 1f)
        {
            myTransform.position = beginTransform.position;
            myTransform.rotation = beginTransform.rotation;
            changeState(DogAIState.Idle);
        }
        else
        {
            Vector3 dir = beginTransform.position - myTransform.position;
            Vector3 transformOffset = dir.normalized * moveSpeed * GameTimer.Instance.DeltaTime;
            transformOffset.y = 0;
            myTransform.position += transformOffset;
        }
    }
    //执行攻击
    public virtual void attackTarget()
    {
        waitAttackTime += GameTimer.Instance.DeltaTime;
        if (waitAttackTime >= attackInterval)
        {
            DogAnimation.Play("Attack");
            AudioManager.Instance.PlayClip("dog", AudioManager.AudioType.sfx, false, 1.0f, false);
            waitAttackTarget = target;
            StopCoroutine("executeAttack");
            StartCoroutine("executeAttack");
            waitAttackTime = 0f;
        }
    }
    //等待一定的时间执行攻击
    public virtual IEnumerator executeAttack()
    {
        yield return new WaitForSeconds(attackDelayTime);
        if (waitAttackTarget != null)
        {
            waitAttackTarget.OnDemage(attackDamage, false, false);
        }
    }

    public virtual void OnPause()
    {
#if !RUN_LOCAL
        foreach (AnimationState state in DogAnimation)
        {
            state.speed = 0f;
        }
#endif
    }

    public virtual void OnResume()
    {
#if !RUN_LOCAL
        foreach (AnimationState state in DogAnimation)
        {
            state.speed = currentAnimSpeed;
        }
#endif
    }
    #endregion
}

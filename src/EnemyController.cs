/*
 * Tracks the ground and air enemies alive in a level, drives their spawning every frame and
 * decides when the battle is won. Each Update asks an EnemySpawnAlgorithm for air and ground
 * enemies that are due and hands them to RouteWayPoint to create. Once generation is finished, it
 * watches for the ground list to empty, then loads the level's boss or calls WinBattle. Enemies
 * register through AddEnemyInScene and RemoveEnemyInScene, and those lists feed area damage, frost
 * slowing and the remaining-enemy counter. SetSceneCfg must run before the first Update because
 * the spawner only exists after that call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 控制关卡中所有生成的Enemy对象
/// </summary>
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Holds the result of Player.SetLevelStars, stored by WinBattle.
    /// </summary>
    public bool IsUnlockLevel = false;
    public int currentEnemyCount=0;
    /// <summary>
    /// Latched true when the spawner reports the last ground enemy of a wave. RemoveEnemyInScene
    /// clears it once that wave's list is empty, and ground spawning then resumes for the next
    /// wave.
    /// </summary>
    public bool StopSpawnCommonEnemy = false;
    /// <summary>
    /// Seconds since the last AddComboCount, advanced by the game timer's delta in Update.
    /// </summary>
    private float ComboTimer = 0f;
    private int ComboCount = 0;
    /// <summary>
    /// Set by WinBattle so CheckAllEnemyDead, which runs every frame after generation ends,
    /// triggers the win only once.
    /// </summary>
    public bool IsBattleEnd = false;
    /// <summary>
    /// Keeps the boss from being instantiated again on later frames while the ground list stays
    /// empty.
    /// </summary>
    protected bool IsBossLoaded = false;

    /// <summary>
    /// Returns the live list itself, so callers see additions and removals as they happen.
    /// </summary>
    public List<GroundEnemyAIBase> GroundEnemySet
    {
        get
        {
            return CommonEnemyInSceneList;
        }
    }

    public List<AirEnemyInstance> AirEnemySet
    {
        get
        {
            return AirEnemyInSceneList;
        }
    }

    private List<GroundEnemyAIBase> CommonEnemyInSceneList = new List<GroundEnemyAIBase>();
    private List<AirEnemyInstance> AirEnemyInSceneList = new List<AirEnemyInstance>();

    protected AutoGenerator.SceneCfgData Config;
    private EnemySpawnAlgorithm Spawner;

    public int HeadHitCount = 0;
    /// <summary>
    /// Per-type drop counts handed to BuffGenerator and indexed by (int)BuffType, so it has room
    /// for six types.
    /// </summary>
    private int[] BuffGenCounter = new int[6];


    protected static EnemyController _inst = null;
    /// <summary>
    /// Lazy singleton. It looks for an existing component in the scene and otherwise creates a new
    /// GameObject to hold one. OnEnable and OnDisable keep _inst pointing at the enabled instance.
    /// </summary>
    public static EnemyController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = GameObject.FindObjectOfType(typeof(EnemyController)) as EnemyController;
                if (_inst == null)
                {
                    GameObject go = new GameObject("__EnemyController");
                    _inst = go.AddComponent(typeof(EnemyController)) as EnemyController;

                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }


    void OnDisable()
    {
        _inst = null;
    }

    /// <summary>
    /// Air enemies are requested with the absolute time since start, while ground enemies get the
    /// frame delta. The spawner keeps its own timing for each kind.
    /// </summary>
    void Update()
    {
        ComboTimer += GameTimer.Instance.DeltaTime;
        if(Spawner.IsCommonEnemyAndAirEnemyGeneratFinished() == false)
        {
            AutoGenerator.AirEnemyData airEnemyData = null;
            int enemyType = 0;
            int enemyId = 0;
            Spawner.GenerateAirEnemy(out airEnemyData, out enemyType, out enemyId, GameTimer.Instance.TimeFromStart);
            if (airEnemyData != null)
            {
                RouteWayPoint.Instance.SpawnAirEnemy(enemyType, enemyId, airEnemyData);
            }

            // While a finished wave's ground enemies are still alive, no new ground enemies are
            // requested.
            if (StopSpawnCommonEnemy == false)
            {
                bool IsSpawnOver;
                AutoGenerator.CommonEnemyData EnemyCfgData = null;
                RouteWayPoint.RouteWayInfo RouteWayInfo;
                Spawner.GenerateCommonEnemy(out enemyType, out enemyId, out IsSpawnOver, out EnemyCfgData, out RouteWayInfo, GameTimer.Instance.DeltaTime);

                if (EnemyCfgData != null)
                {
                    GroundEnemyAIBase inst = RouteWayPoint.Instance.GenerateEnemyGround(EnemyCfgData, RouteWayInfo, enemyType);
                    // Refreshes the counter right after creation so the UI includes the new enemy.
                    // An enemy created while the timer is paused is paused at once to match the
                    // rest.
                    RefreshLevelProcess();
                    if (GameTimer.Instance.Pause)
                    {
                        inst.OnPause();
                    }
                    // Updated only when an enemy was actually produced, so the end-of-wave flag
                    // comes with the wave's last enemy.
                    StopSpawnCommonEnemy = IsSpawnOver;
                }
            }
        }
        else
        {
            //Check All Enemy Dead
            CheckAllEnemyDead();
        }
    }

    public bool IsSpecialEnemyWave(int wave)
    {
        return Spawner.IsSpecialWave(wave);
    }

    public void FrostBuffApply(BuffFrost frost)
    {
        for (int i = 0; i < GroundEnemySet.Count; i++)
        {
            GroundEnemySet[i].Speed = frost.Speed;
        }
    }

    public void ForstBuffRemove()
    {
        for (int i = 0; i < GroundEnemySet.Count; i++)
        {
            GroundEnemySet[i].Speed = 1f;
        }
    }

    /// <summary>
    /// Boss levels count the boss as one extra enemy. For example, 3 unspawned plus 2 alive out of
    /// 20 shows 6/21, and once the boss is dead it shows 0/21.
    /// </summary>
    public void RefreshLevelProcess()
    {
        if (GetBossId(SceneLoader.Instance.CurrentLevel) > 0)  // 是Boss关卡
        {
            if (BossBase.Instance == null || !BossBase.Instance.isDead)
            {
                UIBattleManager.Instance.SetEnemyCountInfo(this.UndeadCommonEnemy + 1, this.TotalCommonEnemy + 1);
            }
            else
            {
                UIBattleManager.Instance.SetEnemyCountInfo(0, this.TotalCommonEnemy + 1);
            }
        }
        else
        {
            UIBattleManager.Instance.SetEnemyCountInfo(this.UndeadCommonEnemy, this.TotalCommonEnemy);
        }
    }

    /// <summary>
    /// Maps a level number to a boss id from a fixed table. Callers treat any value of zero or less
    /// as a level without a boss.
    /// </summary>
    public static int GetBossId(int level)
    {
        if (level == 4)
        {
            return 2;
        }
        else if (level == 6)
        {
            return 3;
        }
        else if (level == 9)
        {
            return 1;
        }
        else if (level == 13)
        {
            return 2;
        }
        else if (level == 17)
        {
            return 3;
        }
        else if (level == 21)
        {
            return 1;
        }
        else if (level == 25)
        {
            return 2;
        }
        else if (level == 29)
        {
            return 3;
        }
        else if (level == 34)
        {
            return 1;
        }
        else if (level == 35)
        {
            return 2;
        }
        else if (level == 36)
        {
            return 3;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Called only after the spawner reports that generation is finished. An empty ground list then
    /// means either time for the boss or, on a level without a boss, victory.
    /// </summary>
    void CheckAllEnemyDead()
    {
        if(CommonEnemyInSceneList.Count == 0)
        {
            if (GetBossId(SceneLoader.Instance.CurrentLevel) > 0)
            {
                if (!IsBossLoaded)
                {
                    IsBossLoaded = true;
                    // If ShowBoss returns nothing, only a warning is logged, and IsBossLoaded
                    // stays true, so no retry happens.
                    GameObject boss = ResourceRecycler.Instance.ShowBoss(GetBossId(SceneLoader.Instance.CurrentLevel));
                    if (boss)
                    {
                        GameObject.Instantiate(boss);
                    }
                    else
                    {
                        Debug.LogWarning("boss is null");
                    }
                }
            }
            else
            {
                if(!IsBattleEnd)
                {
                    WinBattle(0);
                }
            }
        }
    }
  
    /// <summary>
    /// Waits two seconds of scaled time before pausing the game. TodayWinBattleTimes is incremented
    /// before it is passed to the drop roll, so the roll sees the count including this win.
    /// </summary>
    public IEnumerator ShowWinView()
    {
        yield return new WaitForSeconds(2f);
        GameTimer.Instance.OnPause();

        TreasureBoxData data = Player.Instance.TreasureBoxArchive;
        if (TreasureBoxAlgorithm.DropTreasureBox(++data.TodayWinBattleTimes))
        {
            (UIBattleManager.Instance.GetView(ViewType.TreasureBoxBattle) as ViewTreasureBoxBattle).Show();
        }
        else
        {
            (UIBattleManager.Instance.GetView(ViewType.ChallengSuccess) as ViewChallengSuccess).Show();
        }
        
    }

    /// <summary>
    /// Statistics and stars are recorded first, then achievement counters and coins. SaveArchive
    /// persists all of these before the trailer check, which calls executeShowWinView as its
    /// callback.
    /// </summary>
    public void WinBattle(int coin = 0)
    {

        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);        
        Statistical.Instance.finishLevel(SceneLoader.Instance.CurrentLevel, Player.Instance.LastEquipedWeapon, true);

        IsBattleEnd = true;
        // Stars are computed from current HP at the moment of winning.
        int battleStar = BattleStar();
        IsUnlockLevel = Player.Instance.SetLevelStars(SceneLoader.Instance.CurrentLevel, battleStar);
        Player.Instance.TreasureBoxArchive.CheckTodayWinBattle();
        BuffController.Instance.ClearAllBuff();

        Player.Instance[AutoGenerator.AchieveType.WinBattle].AchieveCount += 1;
        if (coin > 0)
        {
            DropCoin = coin;
            Player.Instance.Coin += coin;
           
        }
        if(GetBossId(SceneLoader.Instance.CurrentLevel)>0)
        {
            Player.Instance[AutoGenerator.AchieveType.KillBoss].AchieveCount += 1;      
        }
        Player.Instance.SaveArchive();

		TrailerManager.Instance.checkTrailer(SceneLoader.Instance.CurrentLevel, false, executeShowWinView);
    }

	public void executeShowWinView() {
		StartCoroutine(ShowWinView());
	}
	
    /// <summary>
    /// Uses a float cast to avoid integer division. Hp 50 of 100 gives 0.5, which is at least 0.3
    /// and below 0.8, so 2 stars; below 0.3 gives 1 star, and 0.8 or more gives 3.
    /// </summary>
    public int BattleStar()
    {
        float hpPrecentage = (float)Player.Instance.Hp / SceneLoader.PlayerInitHp;
        if (hpPrecentage < 0.3f)
        {
            return 1;
        }
        else if (hpPrecentage < 0.8f)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    public void HitEnemy(EnemyBase enemy, float demage, bool isHitDirect, bool isHeadHit)
    {
        enemy.OnDemage(demage, isHitDirect, isHeadHit);
    }

    public int TotalGroundEnemyWave
    {
        get
        {
            return Spawner.TotalGroundEnemyWave;
        }
    }

    /// <summary>
    /// Creates a fresh spawner on each call, starting its clock at the current time since start.
    /// </summary>
    public void SetSceneCfg(AutoGenerator.SceneCfgData config)
    {
        Spawner = new EnemySpawnAlgorithm();
        Spawner.SetSceneInfo(config);         
        Spawner.SetStartTimer(GameTimer.Instance.TimeFromStart);         
    }

    /// <summary>
    /// Ground enemies added while a Frost buff is active get that buff's speed at once, matching
    /// what FrostBuffApply gave the enemies already present.
    /// </summary>
    public void AddEnemyInScene(EnemyBase enemyBase)
    {
        if (enemyBase is GroundEnemyAIBase)
        {
            GroundEnemyAIBase inst = enemyBase as GroundEnemyAIBase;
            CommonEnemyInSceneList.Add(inst);
            if (BuffController.Instance.CurrentBuff != null && BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Frost)
            {
                inst.Speed = (BuffController.Instance.CurrentBuff as BuffFrost).Speed;
            }
        }
        else if (enemyBase is AirEnemyInstance)
        {
            AirEnemyInstance inst = enemyBase as AirEnemyInstance;
            AirEnemyInSceneList.Add(inst);
            CharacterGuideManager.Instance.addGuideCharacter(enemyBase.transform, GuideType.EnemyGuide);
        }
    }
    /// <summary>
    /// Removing the last ground enemy of a fully spawned wave notifies RouteWayPoint with that
    /// enemy's wave and clears the latch that paused ground spawning.
    /// </summary>
    public void RemoveEnemyInScene(EnemyBase enemyBase)
    {
        if (enemyBase is GroundEnemyAIBase)
        {
            GroundEnemyAIBase inst = enemyBase as GroundEnemyAIBase;
            if (PoliceDogController.IsExist())
            {
                PoliceDogController.Instance.removeAssailableEnemy(inst);
            }
            CommonEnemyInSceneList.Remove(inst);
            if(CommonEnemyInSceneList.Count == 0 && StopSpawnCommonEnemy == true)
            {
                RouteWayPoint.Instance.OnWaveEnemyAllDead(inst.Wave);
                StopSpawnCommonEnemy = false;
            }
            Player.Instance[AutoGenerator.AchieveType.KillEnemy].AchieveCount += 1;
        }
        else if (enemyBase is AirEnemyInstance)
        {           
            AirEnemyInSceneList.Remove(enemyBase as AirEnemyInstance);
            CharacterGuideManager.Instance.removeGuideCharacter(enemyBase.transform);
            Player.Instance[AutoGenerator.AchieveType.KillEnemy].AchieveCount += 1;
        }
        OperationController.Instance.OnRemoveEnemy(enemyBase);
    }

    /// <summary>
    /// Only direct children of this object with a pausable EnemyBase are paused; ResumeGame walks
    /// the same set.
    /// </summary>
    public void PauseGame()
    {
        for(int i = 0; i<this.transform.childCount; i++)
        {
            EnemyBase enemybase = this.transform.GetChild(i).GetComponent<EnemyBase>();
            if(enemybase && enemybase is PauseAbleBase)
            {
                (enemybase as PauseAbleBase).OnPause();
            }
        }
    }

    public void ResumeGame()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            EnemyBase enemybase = this.transform.GetChild(i).GetComponent<EnemyBase>();
            if (enemybase && enemybase is PauseAbleBase)
            {
                (enemybase as PauseAbleBase).OnResume();
            }
        }
    }

    public int DropCoin = 0;

    public int TotalCommonEnemy
    {
        get
        {
            return Spawner.TotalCommonEnemy;
        }
    }

    /// <summary>
    /// Enemies not yet spawned plus ground enemies still alive. Air enemies are not included.
    /// </summary>
    public int UndeadCommonEnemy
    {
        get
        {
            return Spawner.UnspawnEnemyCount + CommonEnemyInSceneList.Count;
        }
    }

    void Start()
    {
        RefreshLevelProcess();
    }

    /// <summary>
    /// Compares squared distances to avoid square roots: a radius of 3 matches enemies closer than
    /// 9 in squared distance. Targets are gathered into tempSet first, so damage is applied only
    /// after the range scan over the live list has finished.
    /// </summary>
    public void KillGroundEnemy(Vector3 position, float exploreRadius, bool isHeadHit, int aoeId = -1)
    {
        float r = exploreRadius * exploreRadius;        
        List<GroundEnemyAIBase> tempSet = new List<GroundEnemyAIBase>();
        for (int i = 0; i < GroundEnemySet.Count; i++)
        {
            GroundEnemyAIBase enemy = GroundEnemySet[i];
            if (Vector3.SqrMagnitude(enemy.transform.position - position) < r)
            {
                tempSet.Add(enemy);
            }           
        }

        foreach(GroundEnemyAIBase enemy in tempSet)
        {
            //大boss的连环技能会有伤血加成，其他技能默认秒杀
            if (enemy is AlienBossAI)
            {
                var boss = enemy as AlienBossAI;
                if (aoeId < 0)
                {
                    enemy.OnDemage(0.6f * enemy.EnemyData.HP, false, false);
                }
                else
                {
                    if (boss.LastAoeId != aoeId)
                    {
                        boss.LastAoeId = aoeId;
                        enemy.OnDemage(0.6f * enemy.EnemyData.HP, false, false);
                    }
                }
            }
            else
            {
                // Every other ground enemy in range takes the fixed explosion damage.
                enemy.OnDemage(StaticData.EXPLOSION_FIXED_DAMAGE, false, false);
            }

        }
    }

    /// <summary>
    /// In the tutorial level, the roll repeats until it gives anything other than Boom. The chosen
    /// type's counter is then incremented, which feeds the next roll.
    /// </summary>
    public void CheckBuffGen()
    {
        BuffGenerator.BuffType type;
        if (NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
        {
            do
            {
                BuffGenerator.BuffGenerate(BuffGenCounter, out type);
            }
            while (type == BuffGenerator.BuffType.Boom);
        }
        else
        {
            BuffGenerator.BuffGenerate(BuffGenCounter, out type);
        }
        BuffGenCounter[(int)type]++;
        BuffController.Instance.BuffDropping(type);

    }

    public void AddHeadHit()
    {
        HeadHitCount++;
        UIBattleManager.Instance.HeadHitCount.text = HeadHitCount.ToString();
        UIBattleManager.Instance.PlayHeadHitAnim();
    }

    protected GroundEnemyAIBase CachedAimingEnemy = null;
    /// <summary>
    /// Keeps at most one enemy marked as aimed at. Passing null clears the previous mark without
    /// setting a new one.
    /// </summary>
    public void SetAnemyAiming(GroundEnemyAIBase enemy)
    {
        if( CachedAimingEnemy != null && CachedAimingEnemy != enemy)
        {
            CachedAimingEnemy.SetAiming(false);
            CachedAimingEnemy = null;
        }
        if(enemy != null)
        {
            CachedAimingEnemy = enemy;
            CachedAimingEnemy.SetAiming(true);
        }
    }

    /// <summary>
    /// Hits within ComboMaxTimeSpan of each other build the combo, and a longer gap restarts it at
    /// 1. From the second hit on, an effect is shown. Hits closer together than ComboMinDisplayTime
    /// reuse the last effect instead of creating a new one.
    /// </summary>
    public void AddComboCount()
    {
        if(ComboTimer > StaticData.ComboMaxTimeSpan)
        {
            ComboCount = 1;
        }
        else
        {
            ComboCount += 1;
        }
        if(ComboCount > 1)
        {
            ComboValue combo = null;
            if (ComboTimer < StaticData.ComboMinDisplayTime)
            {
                combo = ComboValue.GetLastEffect();
            }
            else
            {
                combo = ComboValue.CreateEffect();
            }
            combo.FillData(ComboCount);
        }
        ComboTimer = 0f;       
    }
}

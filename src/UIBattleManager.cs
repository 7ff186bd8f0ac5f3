/*
 * Runs the in-battle HUD: the player HP bar, enemy progress or boss HP bars, the crosshair and hit
 * animations, the buff particle effects, and the AOE button with its cooldown. The static Instance
 * is looked up in the scene, or cloned from the battle UI prefab if none exists. OnEnable and
 * OnDisable keep it pointing at the live component. Awake makes this the current UI manager and
 * fills the HP bar. Start registers the AOE button as a tutorial target and picks which widgets
 * boss levels and tutorial runs show. OnAoeClick starts a cooldown that Update counts down against
 * GameTimer.TimeFromStart, and Update also rewrites the AOE count label every frame.
 */
using System;
using System.Collections;
using Elverio.ResourcesModule;
using AutoGenerator;
using AutoGenerator.ManualFixedMode;
using UnityEngine;

public class UIBattleManager : UIManagerBase
{
    /// <summary>
    /// Length of the AOE cooldown in game-timer seconds. Update uses it both to scale the cooldown
    /// sprite's fill and to decide when the cooldown ends.
    /// </summary>
    protected const float AoeCDTime = 5f;

    public UILabel HeadHitCount;
    public UISprite ChangeCoolDown;
    public UISprite AoeCoolDown;
    public UIProgressBar PlayerHpBar;
    public UILabel EnemyInfo;

    /// <summary>
    /// GameTimer.TimeFromStart at the moment the last AOE fired. It only has meaning while
    /// AoeInCDing is true.
    /// </summary>
    protected float AoeCdBeginTime;
    protected bool AoeInCDing = false;
    public UILabel AoeCount;
    protected int CurrentCoin;
    public UISprite AoeForbidden;

    public Transform ChangeWeaponRoot;
    public Transform HealingAnim;
    public Transform FrostEffRoot;
    public Transform ImmuneEffRoot;
    public Transform RampageEffRoot;
    public Transform HealingEffRoot;

    public UISprite AimPoint;
    public UISprite HeadHitAnim;
    public ParticleSystem HeadHitEff;
    public ScreenEffCtrl ScreenEff;

    public Transform BossHpRoot;
    public UISprite BossHpBar1;
    public UISprite BossHpBar2;
    /// <summary>
    /// SetBossHpInfo keeps this bar visible in every phase; bars 1 and 2 are hidden as they empty.
    /// </summary>
    public UISprite BossHpBar3;     //最后一个boss血条

    //for tutorial
    public GameObject[] TutorialBlackSprite;
    public GameObject AoeButton;
    public GameObject AoeAnimationGameObject;
    public UIWidget[] AoeWidgets;
    public GameObject[] TutorialHideGameObjects;
    public GameObject PauseButton;

    [HideInInspector]
    public bool isTutorial = false;

    //lose
    [HideInInspector]
    public bool isMissionFailed = false;

    /// <summary>
    /// Filled lazily by the two getters below. Unity's null check also triggers a new search once a
    /// cached component has been destroyed.
    /// </summary>
    protected UICamera CachedUiCamera;
    protected Camera CachedCamera;

    public UICamera GetCurrentUiCamera()
    {
        if (CachedUiCamera == null)
        {
            CachedUiCamera = GetComponentInChildren<UICamera>();
        }

        return CachedUiCamera;
    }

    public Camera GetCurrentCamera()
    {
        if (CachedCamera == null)
        {
            CachedCamera = GetComponentInChildren<Camera>();
        }

        return CachedCamera;
    }

    private static UIBattleManager _inst = null;
    /// <summary>
    /// Lookup order: the cached field first, then any UIBattleManager in the loaded scenes, and
    /// only then a fresh clone of the battle UI prefab.
    /// </summary>
    public static UIBattleManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<UIBattleManager>();
                if (_inst == null)
                {
                    // The clone's OnEnable also writes _inst. The GetComponent assignment below
                    // gives the same object.
                    GameObject inst = Instantiate(ResourceRecycler.Instance.BattleUiPrefab) as GameObject;
                    _inst = inst.GetComponent<UIBattleManager>();
                }
            }
            return _inst;
        }
    }

    /// <summary>
    /// Whichever instance was enabled last becomes the singleton. Disabling it clears the field, so
    /// the next Instance call searches again.
    /// </summary>
    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    protected void Start()
    {
        // The AOE button and its tutorial helpers are wrapped into a target that ViewTutorialRoot
        // can highlight. The entry is replaced when the key already exists, because Dictionary.Add
        // would throw on a duplicate key.
        TutorialTarget aoeTarget = new TutorialTarget(TutorialBlackSprite, AoeButton, AoeAnimationGameObject, AoeWidgets, TutorialHideGameObjects, true);
        if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(AutoGenerator.NodeCheckTarget.AoeButton))
        {
            ViewTutorialRoot.Instance.TargetDictionary[AutoGenerator.NodeCheckTarget.AoeButton] = aoeTarget;
        }
        else
        {
            ViewTutorialRoot.Instance.TargetDictionary.Add(AutoGenerator.NodeCheckTarget.AoeButton, aoeTarget);
        }
        // The boss HP root is shown only when the current level's boss id is positive.
        BossHpRoot.gameObject.SetActive(EnemyController.GetBossId(SceneLoader.Instance.CurrentLevel) > 0);
        // While the AOE tutorial is still pending, the button stays hidden until showAoeButton
        // turns it on.
        if (NewbieTutorialManager.Instance.NeedShowAoeTutorial)
        {
            AoeButton.SetActive(false);
        }
        else
        {
            AoeButton.SetActive(true);
        }

        // The field is reset and then set, so a reused instance does not carry over the tutorial
        // state. The tutorial level also hides the pause button.
        isTutorial = false;
        //新手教程初始化
        if (NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
        {
            isTutorial = true;
            PauseButton.SetActive(false);
        }

        //boss权限开启
        AoeForbidden.gameObject.SetActive(EnemyController.GetBossId(SceneLoader.Instance.CurrentLevel) > 0);
    }

    public void showAoeButton()
    {
        AoeButton.SetActive(true);
    }

    /// <summary>
    /// These run as coroutines, so callers must start them with StartCoroutine. Each waits in
    /// scaled time and then fires one tutorial trigger: UnlockAim after 1 s here, TwoLevelFourWave
    /// after 2 s below.
    /// </summary>
    public IEnumerator fireTutorialHandler()
    {
        yield return new WaitForSeconds(1f);
        NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.UnlockAim);
    }

    public IEnumerator aoeTutorialHandler()
    {
        yield return new WaitForSeconds(2f);
        NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.TwoLevelFourWave);
    }

    /// <summary>
    /// Turning each object off and back on restarts its effect even when it is already showing, so
    /// repeated heals replay it.
    /// </summary>
    public void PlayHealingEff()
    {
        if (HealingEffRoot)
        {
            HealingEffRoot.gameObject.SetActive(false);
            HealingEffRoot.gameObject.SetActive(true);
        }

        if (HealingAnim)
        {
            HealingAnim.gameObject.SetActive(false);
            HealingAnim.gameObject.SetActive(true);
        }
    }

    public void PlayImmuneEff()
    {
        if (ImmuneEffRoot)
        {
            ImmuneEffRoot.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only roots that are currently active are touched. The immune and rampage roots pause the
    /// first ParticleSystem found together with its children, while frost pauses every system under
    /// it. ResumeBuff mirrors this with Play.
    /// </summary>
    public void PauseBuff()
    {
        if (ImmuneEffRoot && ImmuneEffRoot.gameObject.activeSelf)
        {
            var ps = ImmuneEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Pause(true);
        }

        if (FrostEffRoot && FrostEffRoot.gameObject.activeSelf)
        {
            var pss = FrostEffRoot.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                ps.Pause(true);
            }
        }

        if (RampageEffRoot && RampageEffRoot.gameObject.activeSelf)
        {
            var ps = RampageEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Pause(true);
        }
    }

    public void ResumeBuff()
    {
        if (ImmuneEffRoot && ImmuneEffRoot.gameObject.activeSelf)
        {
            var ps = ImmuneEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Play(true);
        }

        if (FrostEffRoot && FrostEffRoot.gameObject.activeSelf)
        {
            var pss = FrostEffRoot.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                ps.Play(true);
            }
        }

        if (RampageEffRoot && RampageEffRoot.gameObject.activeSelf)
        {
            var ps = RampageEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Play(true);
        }
    }

    public void DisableImmuneEff()
    {
        if (ImmuneEffRoot)
        {
            ImmuneEffRoot.gameObject.SetActive(false);
        }
    }

    public void PlayFrostEff()
    {
        if (FrostEffRoot)
        {
            FrostEffRoot.gameObject.SetActive(true);
        }
    }

    public void DisableFrostEff()
    {
        if (FrostEffRoot)
        {
            FrostEffRoot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity sends this when the app goes to the background. Outside the tutorial it goes through
    /// OnPauseClick, whose own guards skip an ended battle, an already paused timer, or a failed
    /// mission.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        //当手机游戏时锁屏或者切换到后台时
        if (pauseStatus == true)
        {
            //如果是新手教程，则不做处理
            if (!NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
            {
                OnPauseClick();
            }
        }
    }

    public void PlayRampageEff()
    {
        if (RampageEffRoot)
        {
            RampageEffRoot.gameObject.SetActive(true);
        }
    }

    public void DisableRampageEff()
    {
        if (RampageEffRoot)
        {
            RampageEffRoot.gameObject.SetActive(false);
        }
    }

    //点击暂停按钮
    public void OnPauseClick()
    {
        if (EnemyController.Instance.IsBattleEnd || GameTimer.Instance.Pause)
        {
            return;
        }

        if (isMissionFailed)
        {
            return;
        }

        // The game timer is paused before the pause view is fetched from the registered views and
        // shown.
        GameTimer.Instance.OnPause();

        ViewPauseGame pauseGameView = GetView(ViewType.PauseGame) as ViewPauseGame;
        pauseGameView.Show();
    }
    
    /// <summary>
    /// The guards run in order: game paused, boss level, cooldown running. Only then is the click
    /// counted. With no charges left, the buy box opens and the timer pauses instead of firing.
    /// </summary>
    public void OnAoeClick()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }

        //boss禁止清屏
        if (EnemyController.GetBossId(SceneLoader.Instance.CurrentLevel) > 0)
        {
            return;
        }

        if (AoeInCDing)
        {
            return;
        }

        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickAoeBtn);

        if (Player.Instance.Aoe <= 0)
        {
            MsgBuyAoe aoeBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.BuyAoe) as MsgBuyAoe;
            aoeBox.Show(OnBuyClose);
            GameTimer.Instance.OnPause();
            return;
        }

        // Recording the start time and showing a full cooldown sprite here is what Update counts
        // down from.
        AoeCdBeginTime = GameTimer.Instance.TimeFromStart;
        AoeInCDing = true;
        AoeCoolDown.gameObject.SetActive(true);
        AoeCoolDown.fillAmount = 1f;

        AudioManager.Instance.PlayClip("egg_plane_01", AudioManager.AudioType.sfx);
        AudioManager.Instance.PlayClip("ok_01", AudioManager.AudioType.sfx);

        //消耗钻石AOE
        Player.Instance.Aoe--;
        // The decrement is saved straight away, before the AOE effect is triggered.
        Player.Instance.SaveArchive();

        //触发AOE
        AoeController.Instance.DoAoeClicked();
    }

    /// <summary>
    /// Called when the buy box closes. It resumes the timer and, if the player now has charges,
    /// runs OnAoeClick again with all its checks.
    /// </summary>
    private void OnBuyClose()
    {
        GameTimer.Instance.OnResume();
        if (Player.Instance.Aoe > 0)
        {
            OnAoeClick();
        }
    }

    public void BeginBloodEffect()
    {
        ScreenEff.Play();
    }

    /// <summary>
    /// idx is the boss phase, from 1 to 3. Earlier bars are hidden and later ones shown full.
    /// Example: idx 2 with percent 0.4 hides bar 1, fills bar 2 to 40% and leaves bar 3 at 100%.
    /// Any other idx changes nothing.
    /// </summary>
    public void SetBossHpInfo(int idx, float percent)
    {
        if (idx == 1)
        {
            BossHpBar1.fillAmount = percent;
            BossHpBar1.gameObject.SetActive(true);
            BossHpBar2.gameObject.SetActive(true);
            BossHpBar2.fillAmount = 1;
            BossHpBar3.gameObject.SetActive(true);
            BossHpBar3.fillAmount = 1;
        }
        else if (idx == 2)
        {
            BossHpBar1.gameObject.SetActive(false);
            BossHpBar2.gameObject.SetActive(true);
            BossHpBar2.fillAmount = percent;
            BossHpBar3.gameObject.SetActive(true);
            BossHpBar3.fillAmount = 1;
        }
        else if (idx == 3)
        {
            BossHpBar1.gameObject.SetActive(false);
            BossHpBar2.gameObject.SetActive(false);
            BossHpBar3.gameObject.SetActive(true);
            BossHpBar3.fillAmount = percent;
        }
    }

    private void Update()
    {
        if (AoeInCDing)
        {
            // Example: 2 s after firing, the fill is 1 - 2/5 = 0.6. The cooldown ends on the first
            // frame where the elapsed time exceeds 5 s.
            var timeSpan = GameTimer.Instance.TimeFromStart - AoeCdBeginTime;
            AoeCoolDown.fillAmount = 1 - timeSpan / AoeCDTime;
            if (timeSpan > AoeCDTime)
            {
                AoeInCDing = false;
                AoeCoolDown.gameObject.SetActive(false);
            }
        }

        // Rewritten every frame, so purchases and spending show up without an explicit refresh.
        AoeCount.text = "+" + Player.Instance.Aoe.ToString();
    }

    /// <summary>
    /// Scales hp against SceneLoader.PlayerInitHp. For example, hp 50 against an initial 200 gives
    /// 0.25. Zero or negative hp sets the bar to 0.
    /// </summary>
    public void SetPlayerHp(float hp)
    {
        if (hp > 0)
        {
            PlayerHpBar.value = hp / SceneLoader.PlayerInitHp;
        }
        else
        {
            PlayerHpBar.value = 0;
        }
    }

    public void RefreshPlayerHp()
    {
        SetPlayerHp(Player.Instance.Hp);
    }

    /// <summary>
    /// Makes this the current UI manager, resets the player to full HP before the first bar fill,
    /// and zeroes the headshot counter.
    /// </summary>
    private void Awake()
    {
        UIManagerBase.CurrentManager = this;
        Player.Instance.ResetHp();
        SetPlayerHp(Player.Instance.Hp);
        HeadHitCount.text = "0";
    }

    public void SetEnemyCountInfo(int undead, int total)
    {
        // Shows the share of enemies already killed. Example: 15 alive out of 20 gives 0.25,
        // displayed as a whole percent. A total of 0 is a float division, so it yields NaN or
        // infinity instead of throwing.
        float percent = (float)(total - undead) / total;
        EnemyInfo.text = string.Empty + percent.ToString("P0");
    }

    public void SetBossHpProc(float percent)
    {
        // Boss levels write boss progress into the same label used for enemy progress.
        EnemyInfo.text = percent.ToString("P0");
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    public void OnBattleEnd()
    {

    }

    public void SetFrontAim(WeaponType weaponType)
    {
        AimPoint.spriteName = GetAimSpriteNameFromWeaponType(weaponType);
    }

    /// <summary>
    /// Cannon and GodLaser share one sprite. Any weapon type not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    string GetAimSpriteNameFromWeaponType(WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.Rifle:
                return "FrontSight_Rifle";
            case WeaponType.Cannon:
            case WeaponType.GodLaser:
                return "FrontSight_Cannon";
            case WeaponType.LaserGun:
                return "FrontSight_Laser";
            default:
                throw new ArgumentOutOfRangeException("weaponType" + weaponType);
        }
    }

    public void SetFrontAimColor(Color color)
    {
        AimPoint.color = color;
    }

    public void SetFrontAimVisible(bool visible)
    {
        AimPoint.gameObject.SetActive(visible);
    }

    public void PlayFrontAimAnimation()
    {
        // Over 0.1 s the crosshair scales from 1 to 1.2. The one-shot finish callback then snaps
        // it back to 1, so repeated shots never accumulate scale.
        TweenScale tp = TweenScale.Begin(AimPoint.gameObject, 0.1f);
        tp.from = Vector3.one;
        tp.to = Vector3.one * 1.2f;
        tp.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tp.onFinished, OnAimAnimationFinished, true);
    }

    private void OnAimAnimationFinished()
    {
        AimPoint.transform.localScale = Vector3.one;
    }

    public void PlayHeadHitAnim()
    {
        // Over 0.3 s the headshot sprite fades from opaque to clear while it grows 2.5 times. Each
        // tween's value is set to its start first, so a replay begins from the full state.
        TweenAlpha ta = TweenAlpha.Begin(HeadHitAnim.gameObject, 0.3f);
        ta.value = 1f;
        ta.from = 1;
        ta.method = UITweener.Method.EaseOut;
        ta.to = 0;

        TweenScale ts = TweenScale.Begin(HeadHitAnim.gameObject, 0.3f);
        ts.value = Vector3.one;
        ts.from = Vector2.one;
        ts.to = Vector2.one * 2.5f;
        ts.method = UITweener.Method.EaseOut;

        HeadHitEff.Play(true);
    }
}

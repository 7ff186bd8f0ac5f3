/*
 * Runs the first screen. It loads every UI prefab named in UIConst.allBase into
 * ResourceRecycler.UiPrefabDictionary, one per frame, while a slider fills, and then reveals the
 * menu buttons. Awake initialises LocalApi and the player data. Start makes this the current UI
 * manager and begins loading, unless the static needLoadResource says loading was already done.
 * Continue leads, through the newbie gift when the player still needs it, to GotoScene. GotoScene
 * starts the tutorial battle or the main menu and clears needLoadResource so a later visit skips
 * the load.
 */
using System;
using System.Collections;
using com.rallaza.ToolKit;
using Elverio.ResourcesModule;
using AutoGenerator;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 控制首次进入主菜单需要等待加载的资源，加载完成进入SceneLoad场景
/// </summary>
public class UIFirstLoadManager : UIManagerBase
{
    public UISlider ProgressSlider;
    public GameObject loadingIcon;      //加载完成,展示loadingIcon

    /// <summary>   需要等加载条加载完成才能显示的ui   </summary>
    public GameObject loadingProgress;
    public GameObject QuitGameButton;
    public GameObject MoreGameButton;
    public GameObject SettingButton;
    public GameObject GMButton;
    public GameObject ContinueButton;
    public UILabel GMInfoLabel;
    public GameObject loadingEffect;
    /// <summary>
    /// False while prefabs load, and set true once the menu buttons or the newbie gift appear.
    /// </summary>
    public static bool canExit;    //是否可以按back键退出游戏

    public float logoTime = 3f;

    private int totalCount;
    private int currentCount;

    /// <summary>
    /// Stops a second Continue click from starting the scene change twice. Nothing in this class
    /// resets it except Awake.
    /// </summary>
    private bool executeContinueGame;

    /// <summary>
    /// Static, so it keeps its value across scene loads. GotoScene sets it false after the first
    /// successful pass.
    /// </summary>
    public static bool needLoadResource = true;   //是否需要加载资源

    protected void Awake()
    {
        LocalApi.Instance.init();
        Player.Instance.init();
        executeContinueGame = false;
    }

    void Start()
    {
        UIManagerBase.CurrentManager = this;
        startGame();
    }

    private void startGame()
    {
        UIMainMenuManager.tempTicks = DateTime.Now.Ticks;
        currentCount = 0;
        totalCount = UIConst.allBase.Length;
        ProgressSlider.value = 0;

        // The progress widget is hidden first and shown again only on the loading path.
        loadingProgress.SetActive(false);

        if (needLoadResource)
        {
            canExit = false;
            loadingProgress.SetActive(true);
            StartCoroutine(LoadPrefabs());
        }
        else
        {
            showMenuPanel();
        }
    }

    public void showNewbieGift()
    {
        canExit = true;
        // Both callbacks are showNewbieGiftFinish, so either way the gift closes, the flow
        // continues to GotoScene.
        ViewGift.Instance.show(GiftType.NewbieGift, showNewbieGiftFinish, showNewbieGiftFinish, false);
        loadingEffect.SetActive(false);
    }

    public void showNewbieGiftFinish()
    {
        // An unlocked LGod weapon selects the paid statistic; otherwise the free one is recorded.
        if (Player.Instance.IsWeaponUnlock(WeaponID.LGod))
        {
            Statistical.Instance.statisticalByID(Statistical.StatisticalID.NewbieGiftRMB);
        }
        else
        {
            Statistical.Instance.statisticalByID(Statistical.StatisticalID.NewbieGiftFree);
        }
        Player.Instance.showNewbieGiftFinish();
        GotoScene();
    }

    private IEnumerator LoadPrefabs()
    {
        // Waits one frame before the first load so the empty slider can be drawn.
        yield return 0;
        string rootPath = "UI/MainBase/";
        int count = UIConst.allBase.Length;
        for (int i = 0; i < count; i++)
        {
            string objName = UIConst.allBase[i];
            // Names already in the shared dictionary are skipped but still counted. A prefab that
            // fails to load is not added, and UIMainMenuManager later throws when it looks that
            // name up.
            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(objName))
            {
                GameObject tempPrefab = Resources.Load<GameObject>(rootPath + objName);
                if (null != tempPrefab)
                {
                    ResourceRecycler.UiPrefabDictionary.Add(objName, tempPrefab);
                }
            }

            currentCount++;
            // Example: with 20 names, the fifth step sets the slider to 5/20 = 0.25.
            ProgressSlider.value = currentCount * 1.0f / totalCount;
            yield return 0;
        }

        ProgressSlider.value = 1;
        yield return 0;
        showMenuPanel();

    }

    public void GotoScene()
    {
        if (NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
        {
            // The tutorial starts battle level 1 on Normal difficulty.
            SceneLoader.Instance.PrepareBattle(1, Difficulties.Normal);
        }
        else
        {
            Player.Instance.checkNeedShowGiftAtMainMenu(true, true);
            SceneLoader.Instance.GotoMainMenu(false);
        }

        needLoadResource = false;
    }

    public void showMenuPanel()
    {
        canExit = true;
        loadingProgress.SetActive(false);
        AudioManager.Instance.PlayClip("musicui", AudioManager.AudioType.bg, true);
        QuitGameButton.SetActive(true);
        MoreGameButton.SetActive(LocalApi.Instance.needShowMoreGameButton());
        SettingButton.SetActive(true);
        GMButton.SetActive(true);
        ContinueButton.SetActive(true);
    }

    public void OnClickContinueButton()
    {
        // After the first click the flag stays set, so further clicks do nothing.
        if (executeContinueGame)
        {
            return;
        }

        executeContinueGame = true;
        // A new player is offered the newbie gift on the way in; it goes on to GotoScene.
        if (Player.Instance.NeedShowNewbieGift)
        {
            showNewbieGift();
            return;
        }
        GotoScene();
    }

    public void OnClickQuitGameButton()
    {
        LocalApi.Instance.exitGame();
    }

    public void OnClickMoreGameButton()
    {
        LocalApi.Instance.showMoreGame();
    }

    public void OnClickSettingButton()
    {
        MsgSystemSettingBattle settingBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.SystemSettingBattle) as MsgSystemSettingBattle;
        settingBox.Show();
    }

    public void OnClickGMButton()
    {
        MsgService serviceBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Service) as MsgService;
        serviceBox.Show(string.Empty);
    }
}

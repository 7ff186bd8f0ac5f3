/*
 * Builds the main menu. Awake makes this the current UI manager, then instantiates under uiRoot
 * each prefab named in UIConst.createBaseAtAwake and then in UIConst.allBase, taken from
 * ResourceRecycler.UiPrefabDictionary. Names that were already built are skipped. On the first
 * LateUpdate, OnInit plays the menu music and shows either level select or the main view,
 * depending on Player.isShowSelectLevel, then pushes a coin refresh. OnCoinAmountChanged forwards
 * coin updates only to the coin-showing views that are currently visible.
 */
using System;
using System.Collections.Generic;
using com.rallaza.ToolKit;
using Elverio.ResourcesModule;
using UnityEngine;

public class UIMainMenuManager : UIManagerBase
{
    public static long tempTicks;

    public Transform uiRoot;
    public Transform bgRoot;
    public GameObject collider;     //创建界面完成之前的碰撞器
    protected static UIMainMenuManager _inst = null;
    public static UIMainMenuManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<UIMainMenuManager>();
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
    /// Names already instantiated by this manager. This list stops the second pass from duplicating
    /// prefabs that both name arrays list.
    /// </summary>
    private List<string> alreadyCreateObjList = new List<string>();
    private void Awake()
    {
        UIManagerBase.CurrentManager = this;
        alreadyCreateObjList.Clear();
        createChapterSelectObj();
    }

    protected override void OnInit()
    {
        base.OnInit();
        AudioManager.Instance.PlayClip("musicui", AudioManager.AudioType.bg, true);
        executeShowInitUI();
    }

    private void executeShowInitUI()
    {
        // createOtherUIObj has already switched the collider off during Awake. The main-view
        // branch turns it back on.
        if (Player.Instance.isShowSelectLevel)
        {
            collider.SetActive(false);
            //关卡选择界面
            ViewLevelSelect levelSelect = GetView(ViewType.LevelSelect) as ViewLevelSelect;
            levelSelect.Show(false, SceneLoader.Instance.CurrentLevel);
        }
        else
        {
            collider.SetActive(true);
            ViewMain main = GetView(ViewType.Main) as ViewMain;
            main.Show();
        }
        OnCoinAmountChanged();
    }

    /// <summary>
    /// Each view is checked for existence and visibility, so views that never registered are
    /// skipped through Unity's null-to-false conversion.
    /// </summary>
    public override void OnCoinAmountChanged()
    {
        base.OnCoinAmountChanged();
        ViewMain main = GetView(ViewType.Main) as ViewMain;
        if (main && main.IsVisible())
        {
            main.RefreshCoin();
        }

        ViewBuyTreasureBox viewBuyTreasureBox = GetView(ViewType.BuyTreasureBox) as ViewBuyTreasureBox;
        if (viewBuyTreasureBox && viewBuyTreasureBox.IsVisible())
        {
            viewBuyTreasureBox.RefreshCoin();
        }

        ViewCoinRecharge viewCoinRecharge = GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        if (viewCoinRecharge && viewCoinRecharge.IsVisible())
        {
            viewCoinRecharge.RefreshCoin();
        }

        ViewLevelSelect viewLevelSelect = GetView(ViewType.LevelSelect) as ViewLevelSelect;
        if (viewLevelSelect && viewLevelSelect.IsVisible())
        {
            viewLevelSelect.RefreshCoin();
        }
    }

    public bool IsAnimationUnFinished()
    {
        // Reports true only when a chapter select view exists and says its animation is still
        // running.
        ViewBase chapter = GetView(ViewType.ChapterSelect);
        if (chapter && !chapter.IsAnimationFinished())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 创建需要等待动画播放完毕才能创建的物体
    /// </summary>
    public void createChapterSelectObj()
    {
        createMainBaseHandler(UIConst.createBaseAtAwake);
        createOtherUIObj();
    }

    /// <summary>
    /// 创建除了开始动画外其他需要创建的物体
    /// </summary>
    public void createOtherUIObj()
    {
        createMainBaseHandler(UIConst.allBase);
        collider.SetActive(false);
    }

    /// <summary>
    /// Throws for any name that is missing from the prefab dictionary or maps to null. Objects
    /// without a ViewBase are deactivated. ViewBase objects run initOnCreate instead.
    /// </summary>
    private void createMainBaseHandler(string[] baseArr)
    {
        int count = baseArr.Length;

        for (int i = 0; i < count; i++)
        {
            string item = baseArr[i];
            if (alreadyCreateObjList.Contains(item))
            {
                continue;
            }

            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(item))
            {
                throw new Exception("界面prefab缺失，prefab名字：" + item);
            }

            GameObject prefabObj = ResourceRecycler.UiPrefabDictionary[item];
            if (prefabObj == null)
            {
                throw new Exception("界面prefab缺失，prefab名字：" + item);
            }
            GameObject initObj = Instantiate(prefabObj) as GameObject;
            Vector3 pos = initObj.transform.localPosition;

            // "UIWeapon(3D)" is left at the scene root. Every other object is parented under
            // uiRoot at scale 1.
            if (!item.Equals("UIWeapon(3D)"))
            {
                initObj.transform.parent = uiRoot;
                initObj.transform.localScale = Vector3.one;
                // Assigning transform.parent keeps world position, which changes the local
                // position. Writing back the prefab's local position keeps its authored offset
                // under uiRoot.
                initObj.transform.localPosition = pos;
            }
            // The clone is renamed to its dictionary key, which drops Unity's "(Clone)" suffix.
            initObj.name = item;

            ViewBase initObjViewBase = initObj.GetComponent<ViewBase>();
            if (initObjViewBase != null)
            {
                initObjViewBase.initOnCreate();
            }
            else
            {
                initObj.SetActive(false);
            }

            alreadyCreateObjList.Add(item);
        }
    }
}

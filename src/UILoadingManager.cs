/*
 * Shows the loading screen between the menu and a battle. Start asks SceneLoader to load the
 * battle scene and picks a background texture by the configured scene name. Update copies
 * SceneLoader's current async operation progress into the slider each frame. The static Instance
 * is found lazily and kept current by OnEnable and OnDisable, and Awake registers this as the
 * current UI manager.
 */
using Elverio.ResourcesModule;
using UnityEngine;

public class UILoadingManager : UIManagerBase
{
    public UITexture TextureBg;
    public UISlider LoadingProgress;
    protected static UILoadingManager _inst = null;
    public static UILoadingManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<UILoadingManager>();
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

    private void Awake()
    {
        UIManagerBase.CurrentManager = this;
    }

    public void SetLoadingProgress(float persent)
    {
        LoadingProgress.value = persent;
    }

    private void Update()
    {
        if (SceneLoader.Instance.CurrOperation != null)
        {
            // AsyncOperation.progress runs from 0 toward 1. The null check covers frames before
            // SceneLoader has an operation.
            LoadingProgress.value = SceneLoader.Instance.CurrOperation.progress;
        }
    }

    private void Start()
    {
        SceneLoader.Instance.LoadBattleScene();
        // Scene names not listed here keep whatever texture the prefab already has.
        switch (SceneLoader.Instance.CurrentCfgData.SceneName)
        {
            case "M_001"://诺克萨斯    
            case "M_001_02":
            case "M_001_03"://诺克萨斯
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Noe");
                break;
            case "M_002"://埃及
            case "M_002_02":
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Egy");
                break;
            case "M_003"://苏联
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Sov");
                break;
        }
    }
}

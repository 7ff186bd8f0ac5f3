/*
 * Keeps the chosen level, difficulty and auto-aim setting in a singleton that survives scene
 * loads. PrepareBattle stores those values and loads the Loading scene. LoadBattleScene() then
 * looks up the level's config and loads its battle scene asynchronously, clearing cached models
 * and effects first. GotoMainMenu returns to the menu, and PlayerInitHp derives the starting
 * health from the stored config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DatabaseExporter;
using AutoGenerator;
using System;

public class SceneLoader : MonoBehaviour
{


    protected int Chapter = 1;
    protected int Level = 1;
    protected Difficulties Difficult;
    protected bool AutoAim = false;

    public AsyncOperation CurrOperation;

    public bool KeepLevelSelectShow = false;

    public SceneCfgData CurrentCfgData;

    /// <summary>
    /// current level
    /// </summary>
    /// <value>The current level.</value>
    public int CurrentLevel
    {
        get
        {
            return Level;
        }
		set {
			Level = value;
		}

    }

    /// <summary>
    /// Gets the current difficult.
    /// </summary>
    /// <value>The current difficult.</value>
    public Difficulties CurrentDifficult
    {
        get
        {
            return Difficult;
        }
    }

    /// <summary>
    /// true if this instance is auto aim.
    /// </summary>
    /// <value><c>true</c> if this instance is auto aim; otherwise, <c>false</c>.</value>
    public bool IsAutoAim
    {
        get
        {
            return AutoAim;
        }
    }

    protected static SceneLoader _inst = null;
    public static SceneLoader Instance
    {
        get
        {
            // If no SceneLoader exists, one is created on a new object kept across scene loads
            // with DontDestroyOnLoad.
            if (_inst == null)
            {
                _inst = FindObjectOfType<SceneLoader>();

                if (_inst == null)
                {
                    GameObject obj = new GameObject("__SceneLoader");

                    _inst = obj.AddComponent<SceneLoader>();

                    DontDestroyOnLoad(obj);
                }
            }

            return _inst;
        }
    }

    void OnEnable()
    {
        // A second loader removes only its own component with DestroyImmediate, so its GameObject
        // stays alive.
        if (_inst != null && _inst != this)
        {
            DestroyImmediate(this);
        }
        else
        {
            _inst = this;
        }
    }

    void OnDisable()
    {
        _inst = null;
    }


    protected IEnumerator LoadBattleScene(string sceneName )
    {
        // Waits one frame before clearing resources and starting the load.
        yield return null;

        ResourceRecycler.Instance.ClearAllModelAndEff();

        CurrOperation = Application.LoadLevelAsync(sceneName);


        // Yielding the AsyncOperation resumes the coroutine only after the scene has finished
        // loading, so OnInitScene runs in the new scene.
        yield return CurrOperation;

        CurrOperation = null;

        OperationController.Instance.OnInitScene();

        System.GC.Collect();
    }

    public void GotoMainMenu(bool keepLevelSelectShow)
    {
        Player.Instance.SetTrialWeapons(false);

        ResourceRecycler.Instance.ClearAllModelAndEff();

        GC.Collect();

        Application.LoadLevel("MainMenu");


        // Application.LoadLevel takes effect at the end of the frame, so the flag is already set
        // when the MainMenu scene starts.
        KeepLevelSelectShow = keepLevelSelectShow;
    }



    public void PrepareBattle(int level, Difficulties difficulty, bool autoAim = false)
    {


        ResourceRecycler.Instance.ClearAllModelAndEff();

        CurrentLevel = level;
        Difficult = difficulty;
        AutoAim = autoAim;

        Statistical.Instance.startLevel(CurrentLevel, Player.Instance.LastEquipedWeapon, autoAim);

        Application.LoadLevel("Loading");
    }

    public void LoadBattleScene()
    {
        CurrentCfgData = GetSceneCfgData(CurrentLevel);

        StartCoroutine(LoadBattleScene(CurrentCfgData.SceneName)); 
    }



    public static SceneCfgData GetSceneCfgData(int level)
    {
        List<SceneCfgData> data = DataBaseManager.Instance.SceneCfgDataRecords;

        // Levels are 1-based: level 1 reads record 0.
        SceneCfgData cfgData = data[level - 1];

        if (cfgData == null)
        {
            Debug.LogWarning("  " + level + " can not be found ");

        }

        return cfgData;
    }


    public static float PlayerInitHp
    {
        get
        {
            // VIP players get 50% more health; for example, a PlayerHp of 200 gives 300.
            // CurrentCfgData must already be set by LoadBattleScene.
            return (float)Instance.CurrentCfgData.PlayerHp * (1.0f + (Player.Instance.IsVip() ? 0.5f : 0.0f));
        }
    }



}

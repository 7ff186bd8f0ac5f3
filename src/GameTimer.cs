using System;
using UnityEngine;

/// <summary>
/// The battle's own clock: it stops while the game is paused and runs slow during slow motion.
/// One lives in each scene; a new scene starts a new clock.
/// </summary>
public class GameTimer : MonoBehaviour
{
    /// <summary>
    /// Game speed during slow motion, and how long slow motion lasts in engine seconds.
    /// </summary>
    private const float SlowMotionScale = 0.2f;
    private const float SlowMotionTime = 1f;

    private bool _pause = false;
    private float _timeFromStart = 0f;
    private float _timeScale = 1f;
    private float _slowMotionLeft = 0f;
    private Action _slowMotionFinish = null;

    protected static GameTimer _inst = null;
    public static GameTimer Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<GameTimer>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__GameTimer");
                    _inst = go.AddComponent<GameTimer>();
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
    /// Local time in ticks, as stored in the save data.
    /// </summary>
    public static long SystemNowTimeStamp
    {
        get { return DateTime.Now.Ticks; }
    }

    /// <summary>
    /// Seconds from tick stamp b to tick stamp a.
    /// </summary>
    public static double TimeSpanSeconds(long a, long b)
    {
        return new TimeSpan(a - b).TotalSeconds;
    }

    public bool Pause
    {
        get { return _pause; }
    }

    /// <summary>
    /// This frame's game time: zero while paused.
    /// </summary>
    public float DeltaTime
    {
        get { return _pause ? 0f : Time.deltaTime * _timeScale; }
    }

    /// <summary>
    /// Game time since this clock started; paused time does not count.
    /// </summary>
    public float TimeFromStart
    {
        get { return _timeFromStart; }
    }

    void Update()
    {
        _timeFromStart += DeltaTime;

        if (_slowMotionFinish != null)
        {
            _slowMotionLeft -= Time.deltaTime;
            if (_slowMotionLeft <= 0f)
            {
                _timeScale = 1f;
                Action finish = _slowMotionFinish;
                _slowMotionFinish = null;
                finish();
            }
        }
    }

    /// <summary>
    /// Stops the game clock and the parts of the battle that run on their own.
    /// </summary>
    public void OnPause()
    {
        if (_pause)
        {
            return;
        }
        _pause = true;

        EnemyController enemies = FindObjectOfType<EnemyController>();
        if (enemies)
        {
            enemies.PauseGame();
        }
        RouteWayPoint route = FindObjectOfType<RouteWayPoint>();
        if (route)
        {
            route.OnPause();
        }
        UIBattleManager ui = FindObjectOfType<UIBattleManager>();
        if (ui)
        {
            ui.PauseBuff();
        }
        PoliceDogAI dog = FindObjectOfType<PoliceDogAI>();
        if (dog)
        {
            dog.OnPause();
        }
    }

    public void OnResume()
    {
        if (!_pause)
        {
            return;
        }
        _pause = false;

        EnemyController enemies = FindObjectOfType<EnemyController>();
        if (enemies)
        {
            enemies.ResumeGame();
        }
        RouteWayPoint route = FindObjectOfType<RouteWayPoint>();
        if (route)
        {
            route.OnResume();
        }
        UIBattleManager ui = FindObjectOfType<UIBattleManager>();
        if (ui)
        {
            ui.ResumeBuff();
        }
        PoliceDogAI dog = FindObjectOfType<PoliceDogAI>();
        if (dog)
        {
            dog.OnResume();
        }
    }

    /// <summary>
    /// Runs the game slowly for a moment, then calls finish.
    /// </summary>
    public void startSlowMotion(Action finish)
    {
        _timeScale = SlowMotionScale;
        _slowMotionLeft = SlowMotionTime;
        _slowMotionFinish = finish;
    }
}

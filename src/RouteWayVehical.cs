/*
 * Drives a vehicle that arrives with a sound when the next wave is a special enemy wave. It leaves
 * either when that special wave's enemies are all dead or once more than ten seconds of GameTimer
 * time have passed. Clip names come from the first two animation states, as in the UFO variant,
 * and pause and resume set animation speeds to zero and one.
 */
using UnityEngine;

public class RouteWayVehical : RouteWayPoint
{
    private const float VehicalStopTime = 10.0f;

    public Animation VehicalAnim;

    protected string ComeName;
    protected string GoName;

    /// <summary>
    /// Counts up from zero while _vehicalCome is true. Update adds GameTimer's delta, not Unity's
    /// frame time.
    /// </summary>
    private float _startVehicalTime;
    private bool _vehicalCome;

    // Use this for initialization
    public void Start()
    {
        if (VehicalAnim)
        {
            string[] arr = new string[VehicalAnim.GetClipCount()];

            int idx = 0;
            foreach (AnimationState state in VehicalAnim)
            {
                arr[idx++] = state.name;
            }

            ComeName = arr[0];
            GoName = arr[1];
        }
    }

    public override void OnWaveEnemyAllDead(int wave)
    {
        base.OnWaveEnemyAllDead(wave);

        // A finished special wave sends a present vehicle away first. Only otherwise does an
        // upcoming special wave call it in, which also restarts the timer.
        if(EnemyController.Instance.IsSpecialEnemyWave(wave) && _vehicalCome)
        {
            VehicalAnim.Play(GoName);
            AudioManager.Instance.PlayClip("vehical_go", AudioManager.AudioType.sfx);
            _vehicalCome = false;
        }
        else if(EnemyController.Instance.IsSpecialEnemyWave(wave + 1))
        {
            VehicalAnim.Play(ComeName);
            _vehicalCome = true;
            _startVehicalTime = 0.0f;
            AudioManager.Instance.PlayClip("vehical_come", AudioManager.AudioType.sfx);
        }
    }

    public override void OnPause()
    {
        base.OnPause();

        foreach(AnimationState state in VehicalAnim)
        {
            state.speed = 0.0f;
        }
    }


    public override void OnResume()
    {
        base.OnResume();

        foreach (AnimationState state in VehicalAnim)
        {
            state.speed = 1.0f;
        }
    }

    public void Update()
    {
        if (_vehicalCome)
        {
            // The check is strictly greater, so at exactly 10.0 the vehicle stays and it leaves on
            // the first frame the total exceeds ten.
            if(_startVehicalTime > VehicalStopTime)
            {
                _vehicalCome = false;
                VehicalAnim.Play(GoName);
                AudioManager.Instance.PlayClip("vehical_go", AudioManager.AudioType.sfx);
            }
            else
            {
                _startVehicalTime += GameTimer.Instance.DeltaTime;
            }
        }
    }
}

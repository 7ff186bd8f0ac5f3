/*
 * Adds a UFO that plays its arrival animation and sound when the wave after a finished one is a
 * special enemy wave, and leaves two seconds after a special wave finishes spawning. It also
 * collects the alien boss positions from the children of AlienBossRoot and picks random ones for
 * the boss to move to. Pausing sets every animation state's speed to zero, and resuming restores
 * it to one.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouteWayUFO : RouteWayPoint
{

    public Animation UFOAnim;

    protected string ComeName;
    protected string GoName;

    public Transform AlienBossRoot;

    protected List<Vector3> AlineBossPts = new List<Vector3>();

    // Use this for initialization
    public void Start()
    {
        // The first two animation states in enumeration order are taken as the arrival and
        // departure clips, so the Animation needs at least two clips.
        if (UFOAnim)
        {
            string[] arr = new string[UFOAnim.GetClipCount()];

            int idx = 0;
            foreach (AnimationState state in UFOAnim)
            {
                arr[idx++] = state.name;
            }

            ComeName = arr[0];
            GoName = arr[1];
        }

        for (int i = 0, iMax = AlienBossRoot.childCount; i < iMax; i++)
        {
            AlineBossPts.Add(AlienBossRoot.GetChild(i).position);
        }
    }

    public override void OnAllWaveEnemySpawnFinish(int wave)
    {
        base.OnAllWaveEnemySpawnFinish(wave);

        if (EnemyController.Instance.IsSpecialEnemyWave(wave))
        {
            // Invoke calls UfoGoback by name after two seconds.
            Invoke("UfoGoback", 2f);
        }
    }

    public override void OnWaveEnemyAllDead(int wave)
    {
        base.OnWaveEnemyAllDead(wave);

        if (EnemyController.Instance.IsSpecialEnemyWave(wave + 1))
        {
            UFOAnim.Play(ComeName);
            AudioManager.Instance.PlayClip("ufo_come", AudioManager.AudioType.sfx);
        }
    }

    void UfoGoback()
    {
        UFOAnim.Play(GoName);
        AudioManager.Instance.PlayClip("ufo_go", AudioManager.AudioType.sfx);
    }

    public void GetAlienBossPt(int curIdx, out Vector3 pt, out int idx)
    {
        // Redraws until the index differs from curIdx, so the boss always moves to a new point.
        // When curIdx is a valid index this can only end if there are at least two points.
        do
        {
            idx = Random.Range(0, AlineBossPts.Count);
        }
        while (idx == curIdx);

        pt = AlineBossPts[idx];
    }

    public Vector3 AlienBossStartPos
    {
        get
        {
            // The first child of AlienBossRoot is the boss's starting point.
            return AlineBossPts[0];
        }
    }


    public override void OnPause()
    {
        base.OnPause();

        foreach (AnimationState state in UFOAnim)
        {
            state.speed = 0.0f;
        }
    }


    public override void OnResume()
    {
        base.OnResume();

        foreach (AnimationState state in UFOAnim)
        {
            state.speed = 1.0f;
        }
    }
}

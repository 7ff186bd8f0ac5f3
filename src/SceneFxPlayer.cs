/*
 * Replays every listed animation and particle system, including child particle systems, each time
 * more than PlayInterval seconds have passed since the last replay.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneFxPlayer : MonoBehaviour
{

    public List<Animation> AnimationList;

    public List<ParticleSystem> ParticleList;

    public float PlayInterval;

    protected float LastPlayTime;



    void Update()
    {
        // LastPlayTime starts at zero, so the first replay happens once time since level load
        // passes PlayInterval. An interval of zero replays on every frame in which time advanced.
        if (Time.timeSinceLevelLoad - LastPlayTime > PlayInterval)
        {
            LastPlayTime = Time.timeSinceLevelLoad;

            foreach (Animation ani in AnimationList)
            {
                ani.Play();
            }
            foreach(ParticleSystem part in ParticleList)
            {
                part.Play(true);
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Hides its targets, then shows them again after a delay in real time (so it also runs while the
/// battle is paused), with a sound if asked.
/// </summary>
public class AnimationDelay : MonoBehaviour
{
    public GameObject[] Targets;
    public string Sound = "star_01";

    protected float TimeLeft;
    protected bool Waiting;
    protected bool PlaySound;

    public void SetDelay(float seconds, bool playSound)
    {
        TimeLeft = seconds;
        PlaySound = playSound;
        Waiting = true;
        foreach (GameObject target in Targets)
        {
            target.SetActive(false);
        }
    }

    protected void Update()
    {
        if (!Waiting)
        {
            return;
        }
        TimeLeft -= RealTime.deltaTime;
        if (TimeLeft > 0f)
        {
            return;
        }
        Waiting = false;
        foreach (GameObject target in Targets)
        {
            target.SetActive(true);
        }
        if (PlaySound)
        {
            AudioManager.Instance.PlayClip(Sound, AudioManager.AudioType.sfx);
        }
    }
}

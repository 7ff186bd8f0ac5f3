using UnityEngine;

/// <summary>
/// A full-screen flash when the player is hit: shows its widget and fades it out.
/// </summary>
public class ScreenEffCtrl : MonoBehaviour
{
    public float Duration = 0.5f;

    public void Play()
    {
        gameObject.SetActive(true);
        TweenPauseAbleAlpha.Begin(gameObject, Duration, 1f, 0f);
    }
}

using UnityEngine;

/// <summary>
/// An enemy that stops while the game is paused; EnemyController.PauseGame and ResumeGame reach it.
/// </summary>
public abstract class PauseAbleBase : EnemyBase
{
    public virtual void OnPause()
    {
    }

    public virtual void OnResume()
    {
    }
}

using UnityEngine;

/// <summary>
/// An enemy that stops while the game is paused; EnemyController.PauseGame and ResumeGame reach it.
/// Its moves follow GameTimer, so only its model's animation needs holding.
/// </summary>
public abstract class PauseAbleBase : EnemyBase
{
    public virtual void OnPause()
    {
        if (ModelAnim)
        {
            ModelAnim.enabled = false;
        }
    }

    public virtual void OnResume()
    {
        if (ModelAnim)
        {
            ModelAnim.enabled = true;
        }
    }
}

/*
 * Loops a tapping finger. step1 shows Finger2 with the shooting tween on for touchTime seconds,
 * then step2 shows Finger1 with it off for putUpTime seconds, and each one schedules the other by
 * Invoke.
 */
using UnityEngine;

public class TutorialTouchAnimation : MonoBehaviour
{
    //放置或者抬起手指动画
    public TweenAlpha SpriteAnimationShooting;
    public UISprite SpriteFinger;
    public float touchTime = 1f;
    public float putUpTime = 0.3f;


    protected void Start()
    {
        showTouchAnimation();
    }

    public void showTouchAnimation()
    {
        // Cancels both pending steps first, so repeated calls never run two loops at once.
        stopTouchAnimation();
        step1();
    }

    private void step1(){
        SpriteFinger.spriteName = "Finger2";
        SpriteAnimationShooting.enabled = true;
        Invoke("step2", touchTime);
    }

    private void step2()
    {
        SpriteFinger.spriteName = "Finger1";
        SpriteAnimationShooting.enabled = false;
        Invoke("step1", putUpTime);
    }

    //完成新手引导动画
    public void stopTouchAnimation()
    {
        CancelInvoke("step1");
        CancelInvoke("step2");
    }
}

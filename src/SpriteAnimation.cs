/*
 * Drives looping tween sequences on UI sprites, with SpriteAnimation forwarding Awake and Update
 * to each SpriteInfo in its list. Each SpriteInfo keeps its own clock and cycles through a
 * pre-wait, play and after-wait. It starts one tween per clip when play begins and disables the
 * target's tweeners when play stops. The clock follows GameTimer's delta unless time scale is
 * ignored, so a zero game delta freezes the sequence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpriteAnimation : MonoBehaviour
{
	public List<SpriteInfo> spriteList = new List<SpriteInfo>();
	
	protected void Awake()
	{
		for (int i = 0; i < spriteList.Count; i++)
		{
			spriteList[i].Awake();
		}
	}
	
	protected void Update()
	{
		for (int i = 0; i < spriteList.Count; i++)
		{
			spriteList[i].Update();
		}
	}	
}

[Serializable]
public class SpriteInfo
{
	public UISprite Target;
	public UIPauseAbleTweener.Style style;  //动画执行设置
	public float waitTimeForBefore;         //播放动画前等待时间
	public float durationTime;              //动画播放时间
	public float waitTimeForAfter;          //动画播放播放后等待时间
	public bool hideOnWait;                 //是否在动画等待时隐藏动画对象
	public bool isgnoreTimeScale;           //是否不受游戏中时间影响
	private GameObject targetObj;
	private float animationTime;
	private float tweenTime;
	private AnimState state;
	private float currentDeltaTime;
	public List<AnimClip> clipList = new List<AnimClip>();
	
	/// <summary>
	/// Starts with one default clip, so a new entry already has something to play.
	/// </summary>
	public SpriteInfo()
	{
		clipList.Add(new AnimClip());
	}
	
	public void Awake()
	{
		// Target must be assigned; with hideOnWait the sprite starts hidden until play begins.
		targetObj = Target.gameObject;
		targetObj.SetActive(!hideOnWait);
		// One cycle spans both waits plus the play time, e.g. 1 + 2 + 1 = 4 seconds.
		animationTime = waitTimeForBefore + durationTime + waitTimeForAfter;
		tweenTime = durationTime;
		if (style == UIPauseAbleTweener.Style.PingPong)
		{
			// PingPong tweens are begun with half of durationTime.
			tweenTime = durationTime / 2;
		}
	}
	
	public void Update()
	{
		if (state == AnimState.Finish)
		{
			return;
		}
		// A zero game delta skips the whole frame, so no state changes while paused.
		if (!isgnoreTimeScale && GameTimer.Instance.DeltaTime == 0) // 游戏暂停
		{
			return;
		}
		bool isJump = false;
		if (isgnoreTimeScale)
		{
			currentDeltaTime += Time.deltaTime;
		}
		else
		{
			currentDeltaTime += GameTimer.Instance.DeltaTime;
		}
		
		// Wrapping keeps the remainder: in a 4 second cycle, 4.1 becomes 0.1 and isJump marks a
		// new cycle.
		if (currentDeltaTime > animationTime)
		{
			isJump = true;
			currentDeltaTime -= animationTime;
		}
		
		switch (state)
		{
			// The first frame only picks the opening state; a zero pre-wait goes straight to Play.
			case AnimState.None:
				if (waitTimeForBefore > 0)
				{
					changeState(AnimState.WaitForBefore);
				}
				else
				{
					changeState(AnimState.Play);
				}
				break;
			case AnimState.WaitForBefore:
				if (currentDeltaTime > waitTimeForBefore)
				{
					changeState(AnimState.Play);
				}
				break;
			case AnimState.Play:
				if (isJump)
				{
					// Once ends after one cycle; other styles restart from the pre-wait or from
					// Play.
					if (style == UIPauseAbleTweener.Style.Once)
					{
						changeState(AnimState.Finish);
					}
					else if (waitTimeForBefore > 0)
					{
						changeState(AnimState.WaitForBefore);
					}
					else
					{
						changeState(AnimState.Play);
					}
				}
				else if (currentDeltaTime > waitTimeForBefore + durationTime)
				{
					// Past the pre-wait plus the duration, e.g. 3 seconds into a 1 + 2 + 1 cycle,
					// the tweens stop for the after-wait.
					changeState(AnimState.WaitForAfter);
				}
				break;
			case AnimState.WaitForAfter:
				if (isJump)
				{
					if (style == UIPauseAbleTweener.Style.Once)
					{
						changeState(AnimState.Finish);
					}
					else if (waitTimeForBefore > 0)
					{
						changeState(AnimState.WaitForBefore);
					}
					else
					{
						changeState(AnimState.Play);
					}
				}
				break;
		}
	}
	
	protected void changeState(AnimState newState)
	{
		state = newState;
		switch (state)
		{
			case AnimState.WaitForBefore:
				stopAnim();
				if (hideOnWait)
				{
					targetObj.SetActive(false);
				}
				break;
			case AnimState.Play:
				playAnim();
				if (hideOnWait)
				{
					targetObj.SetActive(true);
				}
				break;
			case AnimState.WaitForAfter:
				stopAnim();
				if (hideOnWait)
				{
					targetObj.SetActive(false);
				}
				break;
			// Finish stops the tweens but leaves the sprite's visibility as it was.
			case AnimState.Finish:
				stopAnim();
				break;
		}
	}
	
	protected void stopAnim()
	{
		// Disables every pause-able tweener on the target, not only the ones started by this
		// entry's clips.
		UIPauseAbleTweener[] tweeners = targetObj.GetComponents<UIPauseAbleTweener>();
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].enabled = false;
		}
	}
	
	protected void playAnim()
	{
		for (int i = 0; i < clipList.Count; i++)
		{
			AnimClip tempClip = clipList[i];
			switch (tempClip.type)
			{
				case AnimType.Position:
					// Each clip snaps the target to its from value before the tween starts, so a
					// restart begins from the start pose.
					targetObj.transform.localPosition = tempClip.fromV3;
					TweenPauseAblePosition.Begin(targetObj, tweenTime, tempClip.fromV3, tempClip.toV3, style);
					break;
				case AnimType.Scale:
					targetObj.transform.localScale = tempClip.fromV3;
					TweenPauseAbleScale.Begin(targetObj, tweenTime, tempClip.fromV3, tempClip.toV3, style);
					break;
				case AnimType.Alpha:
					Target.alpha = tempClip.fromF;
					TweenPauseAbleAlpha.Begin(targetObj, tweenTime, tempClip.fromF, tempClip.toF, style);
					break;
				case AnimType.Color:
					Target.color = tempClip.fromC;
					TweenPauseAbleColor.Begin(targetObj, tweenTime, tempClip.fromC, tempClip.toC, style);
					break;
			}
		}
	}
}

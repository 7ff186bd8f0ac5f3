/*
 * Plays the assigned clip at start, with its speed set to AnimationSpeed.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

	public float AnimationSpeed;
	public AnimationClip AnimClip;
	// Use this for initialization
	void Start () {
		this.animation[this.AnimClip.name].speed = AnimationSpeed;
        this.animation.Play(this.AnimClip.name);
        
    }
}

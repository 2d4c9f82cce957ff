/*
 * Controls the default clip of the required Animation through its AnimationState: enabling the
 * state lets it advance, a speed of +1 or -1 picks the direction, and time is kept unless a Start
 * method rewinds it.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class UIAnimationPlayer : MonoBehaviour
{
	/** マウスっぽい挙動で順再生 */
	public void PlayProgress()
	{
		this.animation[this.animation.clip.name].enabled = true;
		this.animation[this.animation.clip.name].speed   = +1;
	}

	/** マウスっぽい挙動で逆再生 */
	public void PlayReverse()
	{
		this.animation[this.animation.clip.name].enabled = true;
		this.animation[this.animation.clip.name].speed   = -1;
	}

	/** 頭出しして順再生 */
	public void StartPlayProgress()
	{
		this.animation[this.animation.clip.name].time    = 0;
		this.animation[this.animation.clip.name].enabled = true;
		this.animation[this.animation.clip.name].speed   = +1;
	}

	/** 頭出しして逆再生 */
	public void StartPlayReverse()
	{
		this.animation[this.animation.clip.name].speed   = -1;
		// Reverse starts at the clip's end, so the whole clip plays back toward zero.
		this.animation[this.animation.clip.name].time    = this.animation[this.animation.clip.name].length;
		this.animation[this.animation.clip.name].enabled = true;
	}


	/** 停止 */
	public void Stop()
	{
		this.animation.Stop();
	}

	/** 再生中のアニメーションを一時停止 */
	public void Pause()
	{
		this.animation[this.animation.clip.name].enabled = false;
	}
}

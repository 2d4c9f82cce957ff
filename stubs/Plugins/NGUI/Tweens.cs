// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenColor) and the components
// that play them (UIPlayTween, UIPlayAnimation). A tween runs on the engine's frames over its
// duration (after its delay; unscaled time when ignoreTimeScale), applies its value each frame and,
// at the end of a one-way run, runs onFinished and disables itself; Loop and PingPong never end.
// UIPlayTween/UIPlayAnimation play when clicked (trigger OnClick) or when Play is called.
using System.Collections.Generic;
using System.Linq;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDir = 1f;
	bool mStarted;
	float mStartTime;

	float amountPerDelta { get { return mDir * (duration > 0f ? 1f / duration : 1000f); } }
	public Direction direction { get { return mDir < 0f ? Direction.Reverse : Direction.Forward; } }

	void Update()
	{
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDir = -mDir;
		}
		bool end = style == Style.Once && (mFactor >= 1f || mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, end);
		if (!end) return;
		float factor = mFactor, dir = mDir;
		UITweener before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
		// A callback that played the tween again keeps it running.
		if (mFactor == factor && mDir == dir) enabled = false;
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		const float pi = Mathf.PI;
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * pi * (1f - f)); break;
			case Method.EaseOut: f = Mathf.Sin(0.5f * pi * f); break;
			case Method.EaseInOut: f = f - Mathf.Sin(f * 2f * pi) / (2f * pi); break;
			case Method.BounceIn: f = 1f - Bounce(1f - f); break;
			case Method.BounceOut: f = Bounce(f); break;
		}
		OnUpdate(f, isFinished);
	}

	static float Bounce(float f)
	{
		// three falling arcs that land at 0.36, 0.73 and 1
		if (f < 0.3636f) return 7.5625f * f * f;
		if (f < 0.7273f) { f -= 0.5455f; return 7.5625f * f * f + 0.75f; }
		if (f < 0.9091f) { f -= 0.8182f; return 7.5625f * f * f + 0.9375f; }
		f -= 0.9545f;
		return 7.5625f * f * f + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Toggle() { Play(mFactor <= 0f); }

	/// <summary>Back to the start of the direction it plays in (the delay counts again).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate del) { if (!onFinished.Contains(del)) onFinished.Add(del); }

	/// <summary>The object's tween of this kind (added when missing), set to run once forward from
	/// its start over the duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponents<T>().FirstOrDefault(t => t.tweenGroup == 0) ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A Begin with no duration lands on the end value at once and stops.</summary>
	protected static T Landed<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Moves the object's local (or world) position from `from` to `to`.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}
	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		return Landed(comp, duration);
	}
}

/// <summary>Fades the object's widget or panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mValue = 1f;

	UIRect Target { get { return NGUITools.Own<UIRect>(gameObject); } }
	public float value
	{
		get { UIRect r = Target; return r != null ? r.alpha : mValue; }
		set { mValue = value; UIRect r = Target; if (r != null) r.alpha = value; }
	}
	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Landed(comp, duration);
	}
}

/// <summary>Changes the colour of the object's widget.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	Color mValue = Color.white;

	public Color value
	{
		get { UIWidget w = NGUITools.Own<UIWidget>(gameObject); return w != null ? w.color : mValue; }
		set { mValue = value; UIWidget w = NGUITools.Own<UIWidget>(gameObject); if (w != null) w.color = value; }
	}
	protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }
}

/// <summary>Plays the tweens of one group on a target (itself when none is set, with its children when
/// includeChildren); when all have finished it runs onFinished and may deactivate the target.</summary>
public class UIPlayTween : MonoBehaviour
{
	/// <summary>The player whose onFinished is running.</summary>
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public bool resetIfDisabled;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	EventDelegate mFinish;
	int mActive;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
			for (Transform t = go.transform.parent; t != null && !go.activeInHierarchy; t = t.parent) t.gameObject.SetActive(true);
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		if (mFinish == null) mFinish = new EventDelegate(OnTweenFinished);
		mActive = 0;
		foreach (UITweener tw in tweens.Where(t => t.tweenGroup == tweenGroup))
		{
			mActive++;
			bool dirForward = (int)playDirection * (forward ? 1 : -1) > 0;
			if (playDirection == Direction.Toggle) tw.Toggle();
			else
			{
				if (resetOnPlay || resetIfDisabled && !tw.enabled) { tw.Play(dirForward); tw.ResetToBeginning(); }
				tw.Play(dirForward);
			}
			if (!tw.onFinished.Contains(mFinish)) tw.onFinished.Add(mFinish);
		}
	}

	void OnTweenFinished()
	{
		UITweener tw = UITweener.current;
		if (tw != null) tw.onFinished.Remove(mFinish);
		if (--mActive != 0) return;
		UIPlayTween before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
		if (tw != null && disableWhenFinished != DisableCondition.DoNotDisable && (int)disableWhenFinished == (int)tw.direction)
			(tweenTarget != null ? tweenTarget : gameObject).SetActive(false);
	}
}

/// <summary>Plays a clip of an Animation (the target, or the first one at or below this object);
/// when the clip stops it runs onFinished and may deactivate the animated object.</summary>
public class UIPlayAnimation : MonoBehaviour
{
	public static UIPlayAnimation current;

	public Animation target;
	public string clipName;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	AnimationState mState;
	Animation mPlaying;
	Direction mDir;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }

	public void Play(bool forward)
	{
		Animation anim = target != null ? target : GetComponentsInChildren<Animation>(true).FirstOrDefault();
		if (anim == null) return;
		if (!anim.gameObject.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			anim.gameObject.SetActive(true);
		}
		string clip = !string.IsNullOrEmpty(clipName) ? clipName : anim.clip != null ? anim.clip.name : null;
		AnimationState s = clip != null ? anim[clip] : null;
		if (s == null) return;
		Direction dir = (Direction)((int)playDirection * (forward ? 1 : -1));
		if (dir == Direction.Toggle) dir = mDir == Direction.Forward ? Direction.Reverse : Direction.Forward;
		float speed = Mathf.Abs(s.speed) * (int)dir;
		if (resetOnPlay || !anim.IsPlaying(clip))
		{
			s.speed = speed;
			anim.Play(clip);
		}
		else { float t = s.time; s.speed = speed; s.time = t; }
		mPlaying = anim;
		mState = s;
		mDir = dir;
	}

	void Update()
	{
		if (mState == null || mPlaying == null || mPlaying.IsPlaying(mState.name)) return;
		mState = null;
		UIPlayAnimation before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
		if (disableWhenFinished != DisableCondition.DoNotDisable && (int)disableWhenFinished == (int)mDir)
			mPlaying.gameObject.SetActive(false);
	}
}

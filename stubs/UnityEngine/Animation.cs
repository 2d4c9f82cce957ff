// Stand-in for the Unity engine's legacy animation (Animation, AnimationClip, AnimationState) and
// Animator: state holders that draw nothing. A clip that plays reports isPlaying for its length
// (or until stopped), then stops; a looping clip plays until stopped.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal float m_started = -1f;
		internal Animation m_owner;
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time
		{
			get { return m_started < 0f ? 0f : (Time.time - m_started) * speed; }
			set { m_started = Time.time - (speed == 0f ? 0f : value / speed); }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		internal bool Playing
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return speed >= 0f ? time < length : time > 0f;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		// The default clip is serialized with the component: a copy keeps it.
		[SerializeField] AnimationClip m_clip;
		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }

		AnimationState State(string name)
		{
			AnimationState s = m_states.FirstOrDefault(x => x.name == name);
			if (s == null && clip != null && clip.name == name) AddClip(clip, name);
			return m_states.FirstOrDefault(x => x.name == name);
		}
		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }
		public int GetClipCount() { return m_states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s != null ? s.clip : null; }
		public void AddClip(AnimationClip c, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { clip = c, name = newName, m_owner = this, wrapMode = c != null ? c.wrapMode : WrapMode.Default });
		}
		/// <summary>
		/// The frame range is ignored and the whole clip is added under the new name; Unity adds
		/// only those frames.
		/// </summary>
		public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame) { AddClip(c, newName); }
		public void RemoveClip(string name) { m_states.RemoveAll(s => s.name == name); }
		public void RemoveClip(AnimationClip c) { m_states.RemoveAll(s => s.clip == c); }

		public bool isPlaying { get { return m_states.Any(s => s.Playing); } }
		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.Playing; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored and every other state is disabled, whatever its layer; Unity's
		/// StopSameLayer stops only states on the same layer.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = State(name);
			if (s == null) return false;
			foreach (AnimationState o in m_states) if (o != s) o.enabled = false;
			s.enabled = true;
			s.time = s.speed < 0f ? s.length : 0f;
			return true;
		}
		/// <summary>
		/// Plays at once with no fade; Unity fades the weight in over fadeLength.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name); }
		/// <summary>
		/// Plays at once and returns the same state; Unity waits for the others to finish and
		/// returns a new copy of the state.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return State(name); }
		public AnimationState PlayQueued(string name, QueueMode queue) { return PlayQueued(name); }
		public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
		public void Stop(string name) { AnimationState s = State(name); if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = State(name); if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing; Unity applies the enabled states to the object at their current time.
		/// </summary>
		public void Sample() { }
		/// <summary>
		/// Stops the other states and plays at full weight; Unity fades toward targetWeight
		/// alongside what is playing.
		/// </summary>
		public void Blend(string name) { Play(name); }
		public void Blend(string name, float targetWeight, float fadeLength) { Play(name); }
	}

	public struct AnimatorStateInfo
	{
		internal int m_hash; internal float m_time;
		public bool IsName(string name) { return m_hash == Animator.StringToHash(name); }
		public float normalizedTime { get { return m_time; } }
		public int nameHash { get { return m_hash; } }
		/// <summary>
		/// Always 1; Unity gives the state's length in seconds.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		int m_state; float m_start;
		public float speed { get; set; } = 1f;
		/// <summary>
		/// Uses .NET string hashing, so values differ from Unity's own hash; only hashes made here
		/// compare equal.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { m_state = StringToHash(stateName); m_start = Time.time - normalizedTime; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_hash = m_state, m_time = (Time.time - m_start) * speed }; }
		public void SetTrigger(string name) { m_params[name] = true; }
		public void ResetTrigger(string name) { m_params.Remove(name); }
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
	}
}

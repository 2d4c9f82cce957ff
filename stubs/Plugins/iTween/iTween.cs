// Stand-in for the iTween plug-in (tweens driven by a Hashtable of arguments). Written from the
// scripts' calls: MoveTo with x/y/z, islocal, time, easetype, looptype, name, oncomplete,
// oncompleteparams and oncompletetarget; StopByName. A tween is a component on the moved object:
// it moves it over the engine's frames, then sends the oncomplete message to its target; a new
// move on the object replaces the one running.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeOutQuart }
	public enum LoopType { none }

	Hashtable m_args;
	string m_name;
	bool m_local, m_stopped;
	float m_time, m_elapsed;
	EaseType m_ease;
	Vector3 m_from, m_to;

	/// <summary>Moves the object to the given x, y and/or z (the axes not given stay) over the given time;
	/// a move already running on the object stops, without completion.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>()) running.StopIfNamed(running.m_name);
		iTween tween = target.AddComponent<iTween>();
		tween.m_args = args;
		tween.m_name = args["name"] as string;
		tween.m_local = args["islocal"] is bool && (bool)args["islocal"];
		tween.m_time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.m_ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutCubic;
		tween.m_from = tween.Position;
		Vector3 to = tween.m_from;
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		tween.m_to = to;
	}

	/// <summary>Stops, without completion, the tweens of that name on the object.</summary>
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.StopIfNamed(name);
	}

	/// <summary>Stops, without completion, every tween of that name in the scene.</summary>
	public static void StopByName(string name)
	{
		foreach (iTween tween in FindObjectsOfType<iTween>()) tween.StopIfNamed(name);
	}

	void StopIfNamed(string name)
	{
		if (m_name != name) return;
		m_stopped = true;
		Destroy(this);
	}

	Vector3 Position
	{
		get { return m_local ? transform.localPosition : transform.position; }
		set { if (m_local) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (m_stopped) return;
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Position = Vector3.LerpUnclamped(m_from, m_to, Ease(m_ease, t));
		if (t < 1f) return;
		m_stopped = true;
		Destroy(this);
		string message = m_args["oncomplete"] as string;
		if (string.IsNullOrEmpty(message)) return;
		GameObject receiver = m_args["oncompletetarget"] as GameObject ?? gameObject;
		if (receiver) receiver.SendMessage(message, m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
		case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
		default: return t;
		}
	}
}

// Not a stand-in itself: a helper for the plug-in stand-ins. Native plug-ins answer their calls
// on a later frame (through messages to a Unity object), never inside the call; the stand-ins
// queue their answers here and they run in the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class NativeCallbacks : MonoBehaviour
{
	static NativeCallbacks s_instance;
	static List<Action> s_queue = new List<Action>();

	/// <summary>Runs the action in a later frame.</summary>
	public static void Later(Action action)
	{
		if (!s_instance)
		{
			s_queue.Clear();	// answers queued before the engine was reset
			var go = new GameObject("NativeCallbacks");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<NativeCallbacks>();
		}
		s_queue.Add(action);
	}

	void Update()
	{
		List<Action> due = s_queue;
		s_queue = new List<Action>();
		foreach (Action action in due)
		{
			try { action(); }
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
		}
	}
}

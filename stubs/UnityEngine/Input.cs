// Stand-in for the Unity engine's input: the host's typed commands stand in for the touch screen.
// A tap is a touch (and a mouse-button press) that begins in one frame and ends in the next; a
// press puts the finger down and holds it still until the next touch, which lifts it first, or,
// for a drag from where it is held, moves it on.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, U = 117, Menu = 319 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Queue<Touch[]> s_queue = new Queue<Touch[]>();
		static readonly Queue<KeyCode> s_keys = new Queue<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static Vector2? s_held;
		static KeyCode s_keyDown, s_keyUp;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Phase(TouchPhase.Began); }
		public static bool GetMouseButton(int button) { return button == 0 && s_touches.Length > 0 && !Phase(TouchPhase.Ended); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Phase(TouchPhase.Ended); }
		public static bool anyKeyDown { get { return Phase(TouchPhase.Began) || s_keyDown != KeyCode.None; } }
		public static bool anyKey { get { return GetMouseButton(0) || s_keyDown != KeyCode.None; } }
		public static bool GetKeyDown(KeyCode key) { return s_keyDown == key; }
		public static bool GetKey(KeyCode key) { return s_keyDown == key; }
		public static bool GetKeyUp(KeyCode key) { return s_keyUp == key; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		static bool Phase(TouchPhase p) { return s_touches.Length > 0 && s_touches[0].phase == p; }

		/// <summary>Queues a tap at a screen point: it begins in the next frame and ends in the one after.</summary>
		public static void Tap(Vector2 position)
		{
			Lift();
			s_queue.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime } });
			s_queue.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Ended, tapCount = 1, deltaTime = Time.deltaTime } });
		}
		/// <summary>Queues a drag from one point to another over the given number of frames.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			if (s_held != from) { Lift(); s_queue.Enqueue(new[] { new Touch { position = from, phase = TouchPhase.Began } }); }
			s_held = null;
			Vector2 last = from;
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
				s_queue.Enqueue(new[] { new Touch { position = p, deltaPosition = p - last, phase = TouchPhase.Moved, deltaTime = Time.deltaTime } });
				last = p;
			}
			s_queue.Enqueue(new[] { new Touch { position = to, phase = TouchPhase.Ended } });
		}
		/// <summary>Puts a finger down at a screen point and holds it there, still, until the next touch.</summary>
		public static void Press(Vector2 position)
		{
			Lift();
			s_queue.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Began, deltaTime = Time.deltaTime } });
			s_held = position;
		}
		/// <summary>The held finger, if any, lifts.</summary>
		static void Lift()
		{
			if (s_held != null) s_queue.Enqueue(new[] { new Touch { position = s_held.Value, phase = TouchPhase.Ended, deltaTime = Time.deltaTime } });
			s_held = null;
		}
		/// <summary>Queues a pinch: two fingers either side of a point, their gap going from one width to
		/// another over the given number of frames.</summary>
		public static void Pinch(Vector2 centre, float fromGap, float toGap, int frames)
		{
			Lift();
			for (int i = 0; i <= frames + 1; i++)
			{
				Vector2 half = new Vector2(Mathf.Lerp(fromGap, toGap, (float)Mathf.Min(i, frames) / frames) / 2f, 0f);
				TouchPhase phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
				s_queue.Enqueue(new[] { new Touch { fingerId = 0, position = centre - half, phase = phase }, new Touch { fingerId = 1, position = centre + half, phase = phase } });
			}
		}
		/// <summary>Queues a key press (Escape is the device's back button) for one frame.</summary>
		public static void PressKey(KeyCode key) { s_keys.Enqueue(key); }
		public static bool HasPendingInput { get { return s_queue.Count > 0 || s_keys.Count > 0; } }

		internal static void BeginFrame()
		{
			s_touches = s_queue.Count > 0 ? s_queue.Dequeue()
				: s_held != null ? new[] { new Touch { position = s_held.Value, phase = TouchPhase.Stationary, deltaTime = Time.deltaTime } } : new Touch[0];
			if (s_touches.Length > 0) mousePosition = s_touches[0].position;
			s_keyDown = s_keys.Count > 0 ? s_keys.Dequeue() : KeyCode.None;
		}
		internal static void EndFrame() { s_keyUp = s_keyDown; }
		internal static void Reset() { s_queue.Clear(); s_keys.Clear(); s_touches = new Touch[0]; s_held = null; s_keyDown = s_keyUp = KeyCode.None; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}

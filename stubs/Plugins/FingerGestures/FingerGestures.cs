// Stand-in for the FingerGestures plug-in (touch gesture recognizers). Written from the scripts'
// handlers: OnTap(TapGesture), OnLongPress(LongPressGesture), OnDrag(DragGesture),
// OnSwipe(SwipeGesture), OnPinch(PinchGesture), OnFingerUp(FingerUpEvent). Each recognizer is a
// component that reads the engine's Input every frame and sends its gesture message to its own
// object and the objects above it. The scene's gesture object holds a recognizer of every kind:
// scenes are blank placeholders here, so the first recognizer on an object adds the other kinds.
// The selection is what a ray from the main camera through the finger hits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { None, Right, Left, Up, Down }

	public class Finger
	{
		public int Index { get; internal set; }
		public Vector2 Position { get; internal set; }
	}
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class Gesture
{
	public List<FingerGestures.Finger> Fingers { get; internal set; }
	/// <summary>The object under the finger now; StartSelection: where the finger went down.</summary>
	public GameObject Selection { get; internal set; }
	public GameObject StartSelection { get; internal set; }
}
public class TapGesture : Gesture { }
public class LongPressGesture : Gesture { }
public class DragGesture : Gesture { public ContinuousGesturePhase Phase { get; internal set; } }
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction { get; internal set; } }
public class PinchGesture : Gesture { public float Delta { get; internal set; } }
public class FingerUpEvent : Gesture { }

public abstract class GestureRecognizer : MonoBehaviour
{
	/// <summary>How far (pixels) a finger goes before it counts as moving.</summary>
	protected const float MoveThreshold = 10f;
	static readonly Type[] s_kinds = { typeof(TapRecognizer), typeof(LongPressRecognizer), typeof(DragRecognizer), typeof(SwipeRecognizer), typeof(PinchRecognizer), typeof(FingerUpDetector) };

	protected class Track
	{
		public FingerGestures.Finger finger;
		public Vector2 start;
		public float startTime, moveTime;
		public bool moved, done;
		public GameObject startSelection;
	}
	readonly Dictionary<int, Track> m_tracks = new Dictionary<int, Track>();

	void Awake()
	{
		foreach (Type kind in s_kinds)
			if (gameObject.GetComponent(kind) == null) gameObject.AddComponent(kind);
	}

	void Update()
	{
		Touch[] touches = Input.touches;
		foreach (int id in m_tracks.Keys.Where(id => !touches.Any(t => t.fingerId == id)).ToList()) m_tracks.Remove(id);
		foreach (Touch touch in touches)
		{
			Track k;
			if (touch.phase == TouchPhase.Began || !m_tracks.TryGetValue(touch.fingerId, out k))
			{
				k = new Track { finger = new FingerGestures.Finger { Index = touch.fingerId }, start = touch.position, startTime = Time.time, startSelection = Pick(touch.position) };
				m_tracks[touch.fingerId] = k;
			}
			k.finger.Position = touch.position;
			if (!k.moved && (touch.position - k.start).magnitude > MoveThreshold) { k.moved = true; k.moveTime = Time.time; }
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				m_tracks.Remove(touch.fingerId);
				Released(k);
			}
			else Held(k);
		}
		Fingers(m_tracks.Values.ToList());
	}

	protected virtual void Held(Track k) { }
	protected virtual void Released(Track k) { }
	protected virtual void Fingers(List<Track> down) { }

	protected static GameObject Pick(Vector2 screen)
	{
		Camera camera = Camera.main;
		RaycastHit hit;
		if (camera == null || !Physics.Raycast(camera.ScreenPointToRay(screen), out hit) || hit.collider == null) return null;
		return hit.collider.gameObject;
	}

	protected void Raise(string message, Gesture gesture, params Track[] tracks)
	{
		gesture.Fingers = tracks.Select(k => k.finger).ToList();
		if (tracks.Length > 0 && gesture.StartSelection == null) gesture.StartSelection = tracks[0].startSelection;
		gameObject.SendMessageUpwards(message, gesture, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A finger that goes down and up again without moving, within TapTime.</summary>
public class TapRecognizer : GestureRecognizer
{
	const float TapTime = 0.4f;
	protected override void Released(Track k)
	{
		if (!k.moved && Time.time - k.startTime <= TapTime) Raise("OnTap", new TapGesture { Selection = Pick(k.finger.Position) }, k);
	}
}

/// <summary>A finger held still for Duration seconds.</summary>
public class LongPressRecognizer : GestureRecognizer
{
	public float Duration = 1f;
	protected override void Held(Track k)
	{
		if (k.moved || k.done || Time.time - k.startTime < Duration) return;
		k.done = true;
		Raise("OnLongPress", new LongPressGesture { Selection = k.startSelection }, k);
	}
}

/// <summary>A moving finger: Started when it begins to move, Updated while it moves, Ended when it lifts.</summary>
public class DragRecognizer : GestureRecognizer
{
	protected override void Held(Track k)
	{
		if (!k.moved) return;
		ContinuousGesturePhase phase = k.done ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Started;
		k.done = true;
		Raise("OnDrag", new DragGesture { Phase = phase, Selection = phase == ContinuousGesturePhase.Started ? k.startSelection : Pick(k.finger.Position) }, k);
	}
	protected override void Released(Track k)
	{
		if (k.done) Raise("OnDrag", new DragGesture { Phase = ContinuousGesturePhase.Ended, Selection = Pick(k.finger.Position) }, k);
	}
}

/// <summary>A finger that moves at least MinDistance and lifts within MaxDuration of starting to move.</summary>
public class SwipeRecognizer : GestureRecognizer
{
	const float MinDistance = 50f, MaxDuration = 0.5f;
	protected override void Released(Track k)
	{
		Vector2 move = k.finger.Position - k.start;
		if (!k.moved || move.magnitude < MinDistance || Time.time - k.moveTime > MaxDuration) return;
		FingerGestures.SwipeDirection direction = Mathf.Abs(move.x) > Mathf.Abs(move.y)
			? (move.x > 0f ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left)
			: (move.y > 0f ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down);
		Raise("OnSwipe", new SwipeGesture { Direction = direction, Selection = Pick(k.finger.Position) }, k);
	}
}

/// <summary>Two fingers down: Delta is how much the gap between them grew (pixels) since the last frame.</summary>
public class PinchRecognizer : GestureRecognizer
{
	float m_gap = -1f;
	protected override void Fingers(List<Track> down)
	{
		if (down.Count != 2) { m_gap = -1f; return; }
		float gap = (down[0].finger.Position - down[1].finger.Position).magnitude;
		float delta = m_gap < 0f ? 0f : gap - m_gap;
		m_gap = gap;
		if (delta != 0f) Raise("OnPinch", new PinchGesture { Delta = delta, Selection = down[0].startSelection }, down.ToArray());
	}
}

/// <summary>A finger lifting.</summary>
public class FingerUpDetector : GestureRecognizer
{
	protected override void Released(Track k) { Raise("OnFingerUp", new FingerUpEvent { Selection = Pick(k.finger.Position) }, k); }
}

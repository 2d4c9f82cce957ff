// Stand-in for NGUI's UICamera: the event system that turns touches into messages to the touched
// object. Nothing is drawn, so the only shapes a touch can hit are box colliders: a touch that ends
// on the box of an active collider (a box of no size is hit by nothing; the UI root at the screen's centre, one unit a pixel) clicks
// the front-most such object (highest widget depth, then nearest the camera). The host's `click` command and tests can also
// name the object, through UICamera.Click.
//
// UICamera.Click(go) does what a touch on that object does in NGUI. The object must be active and,
// if it has colliders, one of them on (a UIButton that is not isEnabled has its collider off, so
// nothing happens); while the event handler's useMouse and useTouch are both off, nothing happens.
// Otherwise, with currentTouch naming the object, it sends the object's scripts OnPress(true),
// OnPress(false) and OnClick. NGUI's components react to those as they do in NGUI: UIButton runs
// onClick (if isEnabled, UIButton.current set), UIEventTrigger runs onClick, UIPlayTween and
// UIPlayAnimation with trigger OnClick play, UIToggle switches and runs onChange (UIToggle.current
// set); the game's own scripts get their OnClick.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public class MouseOrTouch
	{
		public GameObject current;
	}

	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	public static ControlScheme currentScheme = ControlScheme.Touch;
	/// <summary>The touch being handled, during a click; null otherwise.</summary>
	public static MouseOrTouch currentTouch;
	public static GameObject selectedObject;

	/// <summary>The first UICamera in the scene: the one that handles events.</summary>
	public static UICamera eventHandler { get { return FindObjectOfType<UICamera>(); } }

	void Update()
	{
		if (!useTouch || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended || eventHandler != this) return;
		Vector2 p = Input.GetTouch(0).position - new Vector2(Screen.width / 2f, Screen.height / 2f);
		GameObject hit = null;
		int depth = int.MinValue;
		float z = float.MaxValue;
		foreach (BoxCollider box in FindObjectsOfType<BoxCollider>())
		{
			if (!box.enabled) continue;
			Vector3 c = box.transform.TransformPoint(box.center), e = Vector3.Scale(box.transform.lossyScale, box.size) / 2f;
			if (e.x == 0f || e.y == 0f || Mathf.Abs(p.x - c.x) > Mathf.Abs(e.x) || Mathf.Abs(p.y - c.y) > Mathf.Abs(e.y)) continue;
			UIWidget w = box.GetComponent<UIWidget>();
			int d = w != null ? w.depth : 0;
			// Of equal depth, the one nearer the camera (the smaller z; the later one on a tie).
			if (d > depth || (d == depth && c.z <= z)) { depth = d; z = c.z; hit = box.gameObject; }
		}
		if (hit != null) Click(hit);
	}

	/// <summary>A touch on the object; false when it could not be touched.</summary>
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider[] colliders = go.GetComponents<Collider>();
		if (colliders.Length > 0 && !colliders.Any(c => c.enabled)) return false;
		UICamera handler = eventHandler;
		if (handler != null && !handler.useMouse && !handler.useTouch) return false;
		MouseOrTouch before = currentTouch;
		currentTouch = new MouseOrTouch { current = go };
		currentScheme = ControlScheme.Touch;
		try
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		finally { currentTouch = before; }
		return true;
	}

	/// <summary>A touch on the active object of that name or path (as GameObject.Find takes it).</summary>
	public static bool Click(string nameOrPath)
	{
		return Click(GameObject.Find(nameOrPath));
	}
}

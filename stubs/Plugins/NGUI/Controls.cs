// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIToggle, UIToggledObjects, UIInput,
// UISlider, UIEventTrigger, UIButtonKeys). Each reacts to the messages a touch sends (OnPress,
// OnClick: see UICamera.Click) as NGUI's do: a button runs onClick while it is enabled and shows its
// state's colour and sprite; a toggle switches (one on per group) and runs onChange; an input keeps
// its value on its label and runs onSubmit; a trigger runs its onClick.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Colours the object's widget by state: normal, hover, pressed, disabled.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;

	Color mDefaultColor;
	bool mInit;
	protected State mState = State.Normal;

	/// <summary>The normal colour: the widget's own colour until set.</summary>
	public Color defaultColor { get { Init(); return mDefaultColor; } set { Init(); mDefaultColor = value; } }
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = NGUITools.Own<UIWidget>(gameObject);
		mDefaultColor = w != null ? w.color : Color.white;
	}

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		UpdateColor(instant);
	}

	public void UpdateColor(bool instant)
	{
		UIWidget w = NGUITools.Own<UIWidget>(gameObject);
		if (w == null) return;
		Init();
		w.color = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

/// <summary>A button: its collider on means enabled; a click runs onClick (UIButton.current set).</summary>
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string disabledSprite = string.Empty;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	/// <summary>Enabled while the component is and its collider is on (one is added to switch off).</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = NGUITools.Own<Collider>(gameObject);
			return c == null || c.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider c = NGUITools.Own<Collider>(gameObject) ?? gameObject.AddComponent<BoxCollider>();
			c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	/// <summary>The sprite shown in the normal state: the sprite's own until set.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null) { UISprite sp = NGUITools.Own<UISprite>(gameObject); mNormalSprite = sp != null ? sp.spriteName : string.Empty; }
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value ?? string.Empty;
			if (mState == State.Normal) SetSprite(mNormalSprite);
		}
	}

	public override void SetState(State state, bool instant)
	{
		string normal = normalSprite;
		base.SetState(state, instant);
		string s = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : null;
		SetSprite(string.IsNullOrEmpty(s) ? normal : s);
	}

	void SetSprite(string name)
	{
		UISprite sp = NGUITools.Own<UISprite>(gameObject);
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>A check box or, with a group number, one of a set of radio buttons.</summary>
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_list = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	/// <summary>Before Start a value only sets the starting state; a group's toggle can't be switched
	/// off directly unless optionCanBeNone (switching another on does it).</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	public static UIToggle GetActiveToggle(int group)
	{
		return s_list.FirstOrDefault(t => t && t.group == group && t.value);
	}

	void OnEnable() { if (!s_list.Contains(this)) s_list.Add(this); }
	void OnDisable() { s_list.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in s_list.ToList())
				if (t != this && t && t.group == group && t.mStarted) t.Set(false);
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}

/// <summary>Shows the `activate` objects and hides the `deactivate` ones while its toggle is on
/// (and the reverse while it is off).</summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle toggle = NGUITools.Own<UIToggle>(gameObject);
		if (toggle != null) toggle.onChange.Add(new EventDelegate(Toggle));
	}

	void Toggle()
	{
		if (!enabled || UIToggle.current == null) return;
		bool on = UIToggle.current.value;
		foreach (GameObject go in activate) if (go != null) go.SetActive(on);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!on);
	}
}

/// <summary>A text field: its value (or, when empty, the default text) shows on its label; Submit
/// (the return key) runs onSubmit.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = string.Empty;
	[SerializeField] string mDefaultText = string.Empty;

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? string.Empty; UpdateLabel(); } }
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? string.Empty;
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
		}
	}

	/// <summary>What the return key does: runs onSubmit.</summary>
	public void Submit()
	{
		UIInput before = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = before; }
	}

	void UpdateLabel() { if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText; }
}

/// <summary>A value from 0 to 1 (a gauge).</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>Runs its onClick when the object is clicked.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>Marks a button that a game controller's keys can select; the host has no controller.</summary>
public class UIButtonKeys : MonoBehaviour { }

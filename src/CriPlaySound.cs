/*
 * Plays the m_seKind menu sound when the chosen NGUI event arrives on this object: click, hover in
 * or out, press or release, select, or enable and disable. Hover and press share the mIsOver flag
 * to ignore repeats of the same state. The Custom trigger plays only through Play.
 */
using UnityEngine;
[AddComponentMenu("CRI/PlaySound")]
public class CriPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable
    }

    public ESEMenuKind      m_seKind;
    public Trigger          m_trigger;

    bool mIsOver = false;

    bool canPlay
    {
        get
        {
            // Sounds are blocked while this component is disabled or an attached UIButton is
            // disabled; objects without a UIButton always pass.
            if (!enabled) return false;
            UIButton btn = GetComponent<UIButton>();
            return btn == null || btn.isEnabled;
        }
    }

	void OnEnable ()
    {
        // Enable and disable sounds skip the canPlay check.
        if (m_trigger == Trigger.OnEnable)
        {
            Sound_Manager.SE.PlaySE(m_seKind);
        }
    }

    void OnDisable()
    {
        if (m_trigger == Trigger.OnDisable)
        {
            Sound_Manager.SE.PlaySE(m_seKind);
        }
    }

    void OnHover(bool isOver)
    {
        if (m_trigger == Trigger.OnMouseOver)
        {
            // For the OnMouseOver trigger, repeated hover messages with the same state are
            // ignored.
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }

        if (canPlay && ((isOver && m_trigger == Trigger.OnMouseOver) ||
                        (!isOver && m_trigger == Trigger.OnMouseOut)))
        {
            Sound_Manager.SE.PlaySE(m_seKind);
        }
    }


    void OnPress(bool isPressed)
    {
        if (m_trigger == Trigger.OnPress)
        {
            // Press state is tracked in the same flag, so a second press message without a release
            // in between plays nothing.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }

        if (canPlay && ((isPressed && m_trigger == Trigger.OnPress) || (!isPressed && m_trigger == Trigger.OnRelease)))
        {
            Sound_Manager.SE.PlaySE(m_seKind);
        }
    }

    void OnClick()
    {
        if(canPlay && m_trigger == Trigger.OnClick)
        {
            Sound_Manager.SE.PlaySE(m_seKind);
        }
    }

    void OnSelect(bool isSelected)
    {
        if (canPlay)
        {
            // Despite the function's name, OnSelect(true) is sent when the object gets selection (like the mouse hovers over it)
            // It's the OnSelect(false) that gets sent when the object loses selection.
            if (!isSelected || (UICamera.currentScheme == UICamera.ControlScheme.Controller))
            {
                OnHover(isSelected);
            }
        }
    }

    public void Play()
    {
        Sound_Manager.SE.PlaySE(m_seKind);
    }
}

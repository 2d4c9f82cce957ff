namespace AnimationOrTween
{
	/// <summary>
	/// Code used to determine when TweenPlay() is called on the tween
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire only on that one state change, while OnHover, OnPress,
		/// OnActivate and OnSelect fire on both changes.
		/// </summary>
		OnClick        = 0,	// On Click
		OnHover        = 1,	// On Hover = true/false
		OnPress        = 2,	// On Press = true/false
		OnHoverTrue    = 3,
		OnHoverFalse   = 4,
		OnPressTrue    = 5,
		OnPressFalse   = 6,
		OnActivate     = 7,	// Called on selection (via controller)
		OnActivateTrue = 8,
		OnActivateFalse= 9,
		OnDoubleClick  = 10,	// On Double Click
		OnSelect	   = 11,	// While Selected (via controller)
		OnSelectTrue   = 12,
		OnSelectFalse  = 13
	}
}

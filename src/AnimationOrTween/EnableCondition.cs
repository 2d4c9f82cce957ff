namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing               = 0,	// Do nothing -- just tween from wherever the widget started
		/// <summary>
		/// Enables the target before playing, so the tween also runs on an inactive object.
		/// </summary>
		EnableThenPlay          = 1,
		IgnoreDisabledState     = 2,	// Just tween without enabling or disabling anything
	}
}

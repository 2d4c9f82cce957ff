namespace AnimationOrTween
{
	/// <summary>
	/// Code used determine what happens when TweenPlay() is called to tween in the opposite direction.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction, so Reverse pairs with DisableAfterReverse and Forward with
		/// DisableAfterForward.
		/// </summary>
		DisableAfterReverse = -1,	// Disable if the tween direction is reversed
		DoNotDisable = 0,			// Do not perform any automatic disabling
		DisableAfterForward = 1,	// Disable if the tween reached the end (forward direction)
	}
}

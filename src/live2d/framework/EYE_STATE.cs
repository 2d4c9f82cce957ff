namespace live2d.framework
{
	//	目の状態
	enum EYE_STATE
	{
		/// <summary>
		/// One blink cycle runs from interval to closing, closed, opening and back to interval;
		/// first is the initial state.
		/// </summary>
		STATE_FIRST = 0, // 初期状態
		STATE_INTERVAL,  // まばたきしていない状態
		STATE_CLOSING,   // まぶたが降りていく途中の状態
		STATE_CLOSED,    // まぶたが閉じている状態
		STATE_OPENING    // まぶたが開いている途中の状態
	};
}

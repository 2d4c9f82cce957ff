public enum ETutorial
{
	/// <summary>
	/// eNONE is 0, so a default value means no tutorial step is active.
	/// </summary>
	eNONE				= 0,
	eMAIN_1ST_QUEST		= 1,	// クエスト選択画面
	eMAIN_ITEM_GET		= 2,	// 報酬演出
	eMAIN_2ND_QUEST		= 3,	// クエスト選択画面 // OpenQuestSelect()
	eMAIN_MENU			= 4,	// クエスト選択画面 // OnBtnMenu()
	eMAIN_3RD_QUEST		= 5,	// クエスト選択画面 // OpenQuestSelect()
	eMAIN_MIX			= 6, 	// 2体合成
	/// <summary>
	/// eMAIN_END shares the value 6 with eMAIN_MIX, so comparing against eMAIN_END also matches the
	/// last main step; the sub steps continue from 7.
	/// </summary>
	eMAIN_END			= 6,

	eSUB_FRIEND			= 7,	// フレンド
	eSUB_FRIEND_MAP		= 8,	// フレンド
	eSUB_ASSIST			= 9,	// フレンド
	eSUB_FRIEND_REQUEST	= 10,	// 相手がやっていない友達申請5時間リセット
	eSUB_SHOP			= 11, 	// 	ショップ
	eSUB_MENU			= 12,	// 	メニュー
	eSUB_PRESENT		= 13,	// 	プレゼント
	eSUB_FLICK			= 14,	// 	友情マップ操作
	eSUB_WHALE			= 15,	// 	ぽんぽん宝箱
	eSUB_PARTYSELECT	= 16,	// 	編成画面
	eSUB_FRIENDSELECT	= 17,
	eSUB_WORLDSELECT	= 18,
}

/// <summary>
/// Values are grouped by hundreds per screen, e.g. 3xx for gacha and 4xx for login bonus, so a new
/// timing takes the next free number inside its group.
/// </summary>
public enum ETiming
{
	eINSTANT = 0,			// とりあえず画面表示後すぐに
	eSCENARIO_REWARD = 101,	// [ストーリー]戦闘終了時の報酬獲得演出直後
	eFIELD_TREASURE = 201,	// [フィールド]宝箱の獲得演出直後
	eGACHA_GET = 301,	// [ガチャ]ガチャ排出時
	eGACHA_GET_OVER = 302,	// [ガチャ]ガチャ排出時の演出後
	eLOGIN_BONUS = 401,	// [ログインボーナス] ログボのマリア登場
	eLOGIN_BONUS_COMP = 402,	// [ログインボーナス] ログボアイテム獲得
	eLOGIN_BONUS_END = 403,	// [ログインボーナス] ログボシーン終了
	eBATTLE_DROP = 501,	// [バトル] 敵のドロップ演出終了
	eBATTLE_FRIEND_MAP = 502,	// [バトル] 友情マップ演出開始前
	eBATTLE_DROP_OVER = 503,	// [バトル][物理デッキ獲得演出終了(ステータスアップ演出前)
	eBATTLE_RESULT_END = 504,	// [バトル] サマリー終了後
	ePRESENT_GET = 601,	// [プレゼント] プレゼント受取時

}

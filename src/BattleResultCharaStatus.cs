/*
 * Animates one character's slot on the battle result. InitParam records experience and
 * friendliness before and after the battle and draws the before values; the caller then polls
 * UpdateExp and UpdateFav each frame until each returns true. SetEmpty hides the slot and sets
 * both rates to 1, so both updates report done at once.
 */
using UnityEngine;

/// <summary>
/// バトルリザルトのキャラ1人: its level, experience gauge (within the level) and friendliness gauge
/// (0 to 1000) run from their values before the battle to the values after it in GAUGE_SEC seconds,
/// or at once when skipped.
/// </summary>
public class BattleResultCharaStatus : MonoBehaviour
{
	private const float GAUGE_SEC = 1.0f;
	private const int FRIENDLY_MAX = GameDefine.FRIENDLY_MAX;

	public GameObject m_root;
	public UITexture m_face;		// 顔アイコン
	public UILabel m_name;
	public UILabel m_lv;
	public UISprite m_expGauge;		// 経験値ゲージ
	public UISprite m_favGauge;		// 親愛度ゲージ
	public GameObject m_lvUp;		// レベルアップ表示

	private Master.CharaInfo m_master;
	private int m_preExp;
	private int m_nowExp;
	private int m_preFav;
	private int m_nowFav;
	private float m_expRate = 1.0f;
	private float m_favRate = 1.0f;

	public void InitParam(UserCharacterInfo chara, CharaInfo preChara)
	{
		m_root.SetActive(true);
		m_master = chara.m_masterData;
		m_nowExp = chara.m_userData.level_exp;
		// Without pre-battle data the before value equals the after value, so the gauge does not
		// move.
		m_preExp = (preChara != null) ? preChara.level_exp : m_nowExp;
		m_nowFav = Mathf.Clamp(chara.m_userData.friendly, 0, FRIENDLY_MAX);
		m_preFav = (preChara != null) ? Mathf.Clamp(preChara.friendly, 0, FRIENDLY_MAX) : m_nowFav;
		// Rates start at 0 so the update calls animate from the before values.
		m_expRate = 0.0f;
		m_favRate = 0.0f;

		if (m_face) {
			m_face.mainTexture = null;
			AttachAssetBundleTexture.Set(m_face, GameStateManager.GetHomeCharaIcon(chara.m_userData.cn));
		}
		if (m_name && m_master != null) {
			m_name.text = m_master.name;
		}
		if (m_lvUp) {
			m_lvUp.SetActive(false);
		}
		SetExp(m_preExp);
		SetFav(m_preFav);
	}

	public void SetEmpty()
	{
		m_root.SetActive(false);
		m_master = null;
		m_expRate = 1.0f;
		m_favRate = 1.0f;
	}

	// 経験値ゲージの更新 (true when it has reached the value after the battle)
	public bool UpdateExp(bool isSkip)
	{
		if (m_master == null || m_expRate >= 1.0f) {
			return true;
		}
		// Each frame adds deltaTime / GAUGE_SEC. At 60 fps that is about 60 frames to reach 1, and
		// a skip jumps straight to 1. For example, with before 100, after 300 and rate 0.5, the
		// gauge shows 200.
		m_expRate = isSkip ? 1.0f : Mathf.Min(1.0f, m_expRate + Time.deltaTime / GAUGE_SEC);
		SetExp((int)Mathf.Lerp(m_preExp, m_nowExp, m_expRate));
		return m_expRate >= 1.0f;
	}

	// 親愛度ゲージの更新
	public bool UpdateFav(bool isSkip)
	{
		if (m_master == null || m_favRate >= 1.0f) {
			return true;
		}
		m_favRate = isSkip ? 1.0f : Mathf.Min(1.0f, m_favRate + Time.deltaTime / GAUGE_SEC);
		SetFav((int)Mathf.Lerp(m_preFav, m_nowFav, m_favRate));
		return m_favRate >= 1.0f;
	}

	private void SetExp(int exp)
	{
		if (m_master == null || m_master.level == null || m_master.level.Length == 0) {
			return;
		}
		int lv = m_master.GetLevelByExp(exp);
		m_lv.text = lv.ToString();
		// The level-up mark appears once the animated experience passes the pre-battle level;
		// nothing here clears it until InitParam.
		if (m_lvUp && lv > m_master.GetLevelByExp(m_preExp)) {
			m_lvUp.SetActive(true);
		}
		Master.LevelInfo now = m_master.GetLevelInfo(lv);
		Master.LevelInfo next = m_master.GetLevelInfo(lv + 1);
		float fill = 1.0f;
		// The fill is progress within the current level: with level exp 100, next 200 and exp 150
		// it gives 0.5. With no next level it stays full.
		if (now != null && next != null && next.exp > now.exp) {
			fill = (float)(exp - now.exp) / (float)(next.exp - now.exp);
		}
		m_expGauge.fillAmount = fill;
	}

	private void SetFav(int fav)
	{
		m_favGauge.fillAmount = (float)fav / (float)FRIENDLY_MAX;
	}
}

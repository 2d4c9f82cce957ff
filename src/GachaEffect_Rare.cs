/*
 * Shows a rarity cut-in with a character face and a line of text. Init picks the character, random
 * when none is given, then resets the tween and loads the face texture. It chooses the text id
 * from the character and rarity. IsEnd reports the main tween as finished once it is disabled.
 */
using UnityEngine;
using System.Linq;

public class GachaEffect_Rare : MonoBehaviour
{
	public UILabel m_sSerif;
	public UITexture m_sFace;
	public UITweenReset m_sTweenAnim;
	public UITweener m_sMainTween;
	public int m_iFinish;

	/// <summary>
	/// Hidden until Init shows it.
	/// </summary>
	void Awake()
	{
		gameObject.SetActive(false);
	}

	public void Init (int rarity, int charaID = -1) {
		// A charaID of zero or less means pick a random owned character, excluding cn 1 and
		// non-playable ones unless only one character is owned or none of them
		// qualify.
		if (0 >= charaID) {
			// Computed once, so the loop can accept any character when none qualifies.
			bool anyQualifies = GameStateManager.CharaList.list.Any(c => c.cn != Master.MasterChara.HERO_CN && MasterData.Chara.Find(c.cn).IsPlayable());
			// キャラIDは今のプレイヤーのキャラリストからランダム
			do {
				CharaInfo info = GameStateManager.CharaList.list[UnityEngine.Random.Range(0, GameStateManager.CharaList.list.Count)];
				Master.CharaInfo cinfo = MasterData.Chara.Find( info.cn );
				// デバッグ用に最後の1キャラだった場合はアルスだろうと設定する
				if( GameStateManager.CharaList.list.Count == 1 || !anyQualifies ) {
					charaID = info.cn;
				}
				if( info.cn != Master.MasterChara.HERO_CN && cinfo.IsPlayable() ) {
					charaID = info.cn;
				}
			}
			while (0 >= charaID);
		}
		gameObject.SetActive(true);
		m_sTweenAnim.ResetTween(true);
		if (1 <= charaID) {
			AttachAssetBundleTexture atext = (AttachAssetBundleTexture) m_sFace.gameObject.AddComponent<AttachAssetBundleTexture>();
			atext.SetInfo(m_sFace, "cutin/btl_cutin_chara" + charaID.ToString("D4"), null, true);
			// S rare picks 1 or 2, since the integer Range excludes 3; SS rare uses 3; others use
			// 1. For example, character 12 at SS gives text id 1203.
			int serifRandom = 1;
			switch ((ERarity)rarity) {
				case ERarity.eS_RARE: {
						serifRandom = UnityEngine.Random.Range(1, 3);
					}
					break;

				case ERarity.eSS_RARE: {
						serifRandom = 3;
					}
					break;
			}

			m_sSerif.text = TextManager.Get(ETextType.gacha, charaID * 100 + serifRandom);
		}
	}

	public bool IsEnd() {
		return !m_sMainTween.enabled;
	}
}

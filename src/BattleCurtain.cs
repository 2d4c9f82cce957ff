/*
 * Plays the battle curtain's in and out animations, swapping the curtain sprite's atlas for a
 * map-specific one loaded from an asset bundle. Init must run before the animations; callers poll
 * InEnd or OutEnd to wait.
 */
using UnityEngine;

public class BattleCurtain : MonoBehaviour
{
	enum EAnimType
	{
		eIN,
		eOUT,
	}
	public Animation m_curtainAnim;
	public UISprite m_curtainSprite;
	static readonly string[] scAnimationName = new string[2]
	{
		"dir_curtain_in",
		"dir_curtain_close"
	};

	UIAtlas m_defAtlas;

	public void Init(int mapID, int type)
	{
		// Both numbers are padded, e.g. map 3 type 1 gives btl_curtain/btl_curtain_003_01.
		string name = string.Format("btl_curtain/btl_curtain_{0:D3}_{1:D2}", mapID, type);
		GameObject obj = AssetBundleManager.Get(name)[0] as GameObject;
		
		// The original atlas is kept so OnDestroy can clear the replacement set on it.
		m_defAtlas = m_curtainSprite.atlas;
		m_curtainSprite.atlas.replacement = obj.GetComponent<UIAtlas>();
	}

	void OnDestroy()
	{
		if (m_defAtlas != null) m_defAtlas.replacement = null;
		m_curtainSprite.atlas = m_defAtlas;
	}

	public void InAnimation()
	{
		gameObject.SetActive(true);
		m_curtainAnim.Play(scAnimationName[(int)EAnimType.eIN]);
		Sound_Manager.SE.PlaySE(ESEBattleKind.eCURTAIN_FOREST, false);

	}

	public void OutAnimation()
	{
		gameObject.SetActive(true);
		// Plays the close clip backwards, starting from its last frame.
		m_curtainAnim[scAnimationName[(int)EAnimType.eOUT]].speed = -1;
		m_curtainAnim[scAnimationName[(int)EAnimType.eOUT]].time = m_curtainAnim[scAnimationName[(int)EAnimType.eOUT]].length;
		m_curtainAnim.Play(scAnimationName[(int)EAnimType.eOUT]);
		Sound_Manager.SE.PlaySE(ESEBattleKind.eCURTAIN_FOREST, false);

	}

	public bool InEnd()
	{
		return !m_curtainAnim.IsPlaying(scAnimationName[(int)EAnimType.eIN]);
	}

	public bool OutEnd()
	{
		return !m_curtainAnim.IsPlaying(scAnimationName[(int)EAnimType.eOUT]);
	}
}

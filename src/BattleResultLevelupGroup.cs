using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レベルアップ表示: shows the party members that went up a level, one a touch (face, name, new
/// level and its HP, attack and defence).
/// </summary>
public class BattleResultLevelupGroup : MonoBehaviour
{
	public GameObject m_root;
	public UITexture m_face;
	public UILabel m_name;
	public UILabel m_lv;
	public UILabel m_hp;
	public UILabel m_atk;
	public UILabel m_def;

	private List<UserCharacterInfo> m_list = new List<UserCharacterInfo>();
	private int m_index;

	// 表示開始
	public void BllingIn()
	{
		BattleResultManager manager = GetComponentInParent<BattleResultManager>();
		if (manager == null) {
			manager = FindObjectOfType<BattleResultManager>();
		}
		m_list = (manager != null) ? manager.GetLvUpCharaList() : new List<UserCharacterInfo>();
		m_index = 0;
		m_root.SetActive(m_list.Count > 0);
		Disp();
	}

	// true while another member is still to be shown
	public bool Next()
	{
		return m_index + 1 < m_list.Count;
	}

	// 次のキャラ
	public void OnTouch()
	{
		if (!Next()) {
			return;
		}
		m_index++;
		Disp();
	}

	public void Dismiss()
	{
		m_root.SetActive(false);
	}

	private void Disp()
	{
		if (m_index >= m_list.Count) {
			return;
		}
		UserCharacterInfo chara = m_list[m_index];
		if (m_face) {
			m_face.mainTexture = null;
			AttachAssetBundleTexture.Set(m_face, GameStateManager.GetHomeCharaIcon(chara.m_userData.cn));
		}
		if (chara.m_masterData != null) {
			m_name.text = chara.m_masterData.name;
		}
		m_lv.text = chara.m_userData.level.ToString();
		m_hp.text = chara.hp.ToString();
		m_atk.text = chara.atk.ToString();
		m_def.text = chara.def.ToString();
		Sound_Manager.SE.PlaySE(ESEMenuKind.eLEVEL_UP);
	}
}

/*
 * Shows the 3D model of one ranking user, with a rank-group texture and a loading indicator. Set
 * rebuilds the model only when the user changes. Update keeps the indicator on until the model
 * reports it has loaded, and keeps the model hidden while display is off.
 */
using UnityEngine;
using Network;

public class RankingCharaModel : MonoBehaviour {

	public MenuCharaModel m_sModel;
	public GameObject m_goLoading;
	public UITexture m_sRankGroup;
	public Texture2D[] m_asRankGroupTexture;
	private RankingUser m_sUserInfo = null;
	private Master.RankingInfo m_sMaster = null;
	private bool m_bDisp = false;

	public bool DispModel{get{return m_bDisp;} set{m_bDisp = value;}}

	public void Init(Master.RankingInfo master)
	{
		m_sMaster = master;
		m_bDisp = true;
	}

	/// <summary>
	/// rank is used as an index into m_asRankGroupTexture, so it has to be within that array.
	/// </summary>
	public void Set(RankingUser user, int rank)
	{
		if (!m_bDisp)
		{
			m_sModel.gameObject.SetActive(false);
			return;
		}
		// The same user as before reuses the model that is already built, and only makes it
		// visible again.
		if (m_sUserInfo == user)
		{
			if (user != null)
			{
				m_sModel.gameObject.SetActive(true);
			}
			return;
		}
		if (user == null || user.chara == null)
		{
			m_sUserInfo = null;
			m_sModel.gameObject.SetActive(false);
			m_goLoading.SetActive(false);
			return;
		}
		m_sRankGroup.mainTexture = m_asRankGroupTexture[rank];
		m_sModel.gameObject.SetActive(true);
		m_sUserInfo = user;
		// The weapon type comes from the main weapon's master entry. If that entry is missing, it
		// falls back to the character's default weapon type.
		EEquipmentType equipType = EEquipmentType.eSWORD;
		Master.EquipInfo wpn = MasterData.Equip.Find(m_sUserInfo.chara.equip.wpn_m.cn);
		if (wpn != null)
		{
			equipType = GameUtil.EquipTypeToEquipmentType((EEquipType)wpn.type);
		}else{
			equipType = GameStateManager.GetDefaultWeaponEquipType(m_sUserInfo.chara.cn);
		}
		// Model ids, in the order main weapon, sub weapon, head, body, accessory 1 and accessory
		// 2.
		int[] equipID = new int[6];
		equipID[0] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.wpn_m);
		equipID[1] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.wpn_s);
		equipID[2] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.head);
		equipID[3] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.body);
		equipID[4] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.acce1);
		equipID[5] = GameStateManager.GetEquipModelId(m_sUserInfo.chara.equip.acce2);

		m_sModel.SetCharaID(m_sUserInfo.chara.cn);
		m_sModel.SetWeapon(equipType);
		m_sModel.CreateCharaModel(equipID);
		m_sModel.SetLayer(LayerMask.NameToLayer("2DCHARA"));
		m_goLoading.SetActive(true);
	}

	/// <summary>
	/// Turns the loading indicator off when there is no user. Otherwise it shows the indicator
	/// until the character model is loaded.
	/// </summary>
	void Update()
	{	
		if (!m_bDisp)
		{
			m_sModel.gameObject.SetActive(false);
		}
		if (m_sUserInfo == null)
		{
			m_goLoading.SetActive(false);
		}else{
			m_goLoading.SetActive(!m_sModel.m_charaModel.IsLoad);
		}
	}
}

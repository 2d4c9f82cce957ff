/*
 * Toggles six slot markers for a character's equipment. Each marker is shown only when that slot's
 * id is positive. A null equipment record hides all of them through InitEmpty.
 */
using UnityEngine;

/// <summary>
/// パーティー編成画面。装備一覧
/// </summary>
public class PartyEditEquipList : MonoBehaviour
{
	public GameObject m_goWeapon;
	public GameObject m_goSubWeapon;
	public GameObject m_goHead;
	public GameObject m_goBody;
	public GameObject m_goAcce1;
	public GameObject m_goAcce2;
	
	void Awake()
	{
	}
	
	/// <summary>未使用状態のものを初期化する</summary>
	public void InitEmpty()
	{
		m_goWeapon.SetActive(false);
		m_goSubWeapon.SetActive(false);
		m_goHead.SetActive(false);
		m_goBody.SetActive(false);
		m_goAcce1.SetActive(false);
		m_goAcce2.SetActive(false);
	}
	
	/// <summary>装備一覧から初期化する</summary>
	public void Init( CharaEquipInfo info )
	{
		if( info == null )
		{
			InitEmpty();
			return;
		}
		// An id of zero or less means an empty slot.
		m_goWeapon.SetActive(0<info.wpn_m);
		m_goSubWeapon.SetActive(0<info.wpn_s);
		m_goHead.SetActive(0<info.head);
		m_goBody.SetActive(0<info.body);
		m_goAcce1.SetActive(0<info.acce_1 );
		m_goAcce2.SetActive(0<info.acce_2 );
	}
}

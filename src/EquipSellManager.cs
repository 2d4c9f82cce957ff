using UnityEngine;
using System.Collections;

/// <summary>
/// 装備売却: the pieces held (one worn or kept safe is greyed out), a touch picks one, the
/// confirmation shows what the sale gives (the piece's vend row), and the sale sends it.
/// </summary>
public class EquipSellManager : MonoBehaviour
{
	public EquipListWindow m_equipWindow;
	public MaterialSellReady m_sellReady;
	public UIButton m_btnReady;

	private EquipListIcon m_selectIcon;

	void Start()
	{
		Reset();
	}

	/// <summary>
	/// 一覧再生成、選択クリア
	/// </summary>
	public void Reset()
	{
		m_selectIcon = null;
		m_btnReady.isEnabled = false;
		m_equipWindow.CreateEquipList( UserEquipItemList.CreateList() );
	}

	/// <summary>
	/// 装備選択
	/// </summary>
	public void OnSelectEquip( EquipListIcon selectIcon )
	{
		if( m_selectIcon != null ) { m_selectIcon.SetSelected( false ); }
		m_selectIcon = selectIcon;
		m_selectIcon.SetSelected( true );
		m_btnReady.isEnabled = true;
	}

	/// <summary>
	/// 決定: the piece's stars and the alchemy points (item 7) of its vend row.
	/// </summary>
	public void OnSellReady()
	{
		if( m_selectIcon == null ) { return; }

		UserEquipItem equip = m_selectIcon.GetEquip();
		var vendData = MasterData.Vend.Find( equip.m_masterData.vend_cn );
		var vendPoint = ( vendData != null ) ? vendData.FindItem( 7 ) : null;
		m_sellReady.SetParam( equip.star, ( vendPoint != null ) ? vendPoint.count : 0, 0, 0 );
	}

	/// <summary>
	/// 売却実行
	/// </summary>
	public void OnSellExecute()
	{
		StartCoroutine( ExecuteSell() );
	}

	IEnumerator ExecuteSell()
	{
		if( m_selectIcon == null ) { yield break; }

		NetworkManager.InventorySellEquip( m_selectIcon.GetEquip().m_userData, null );
		while( NetworkManager.IsExec() ) { yield return true; }

		Sound_Manager.SE.PlaySE( ESEMenuKind.eSELL );
		m_sellReady.Close();
		Reset();
	}
}

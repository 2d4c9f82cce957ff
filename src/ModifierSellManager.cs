using UnityEngine;
using System.Collections;

/// <summary>
/// 造形石売却: the modifier stones held, a touch picks one, the confirmation shows what one gives
/// (the stone's vend row), and the sale sends one of it.
/// </summary>
public class ModifierSellManager : MonoBehaviour
{
	public PlanListWindow m_planWindow;
	public MaterialSellReady m_sellReady;
	public UIButton m_btnReady;

	private PlanIcon m_selectIcon;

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
		m_planWindow.CreateItemList();
	}

	/// <summary>
	/// 造形石選択
	/// </summary>
	public void OnSelectPlan( PlanIcon selectIcon )
	{
		if( m_selectIcon != null ) { m_selectIcon.SetSelectEffect( false ); }
		m_selectIcon = selectIcon;
		m_selectIcon.SetSelectEffect( true );
		m_btnReady.isEnabled = true;
	}

	/// <summary>
	/// 決定: the alchemy points (item 7) of the stone's vend row.
	/// </summary>
	public void OnSellReady()
	{
		if( m_selectIcon == null ) { return; }

		var vendData = MasterData.Vend.Find( m_selectIcon.Modifier.vend_cn );
		var vendPoint = ( vendData != null ) ? vendData.FindItem( 7 ) : null;
		m_sellReady.SetParam( 0, ( vendPoint != null ) ? vendPoint.count : 0, 0, 0 );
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

		NetworkManager.InventorySellModifier( new InventoryModifier() { cn = m_selectIcon.Modifier.cn, count = 1 }, null );
		while( NetworkManager.IsExec() ) { yield return true; }

		Sound_Manager.SE.PlaySE( ESEMenuKind.eSELL );
		m_sellReady.Close();
		Reset();
	}
}

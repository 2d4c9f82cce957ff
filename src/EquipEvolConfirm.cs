using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 素材不足の確認 (PopupEquipMix02): the materials the evolution lacks, each with what is needed
/// and held, and the alchemy points the server will take in their place. Yes and no go to the
/// delegate as ePROGRESS and eCANCEL.
/// </summary>
public class EquipEvolConfirm : MonoBehaviour
{
	public GameObject	m_goMaterialIconPrefab;
	public UIGrid		m_sUseListGrid;
	public UILabel		m_sMessage;
	public UILabel		m_sCost;				// 代わりに使う錬金ポイント
	public UITweenReset	m_sAnim;

	private EquipMixConfirm.Result	m_sDelegate;
	private List<MaterialIcon>		m_vMaterialList = new List<MaterialIcon>();

	/// <summary>
	/// count: the alchemy points the server's check asks for the missing materials.
	/// </summary>
	public void Init( List<EquipEvolManager.EquipmentEvolNeed> needMaterialList, int count, EquipMixConfirm.Result del = null )
	{
		gameObject.SetActive( true );
		m_sDelegate = del;
		m_sMessage.text = "素材が足りません。\r\n足りない分を錬金ポイントで補って進化させますか？";
		m_sCost.text = count.ToString();

		foreach( MaterialIcon icon in m_vMaterialList )
		{
			icon.gameObject.SetActive( false );
		}
		int index = 0;
		foreach( EquipEvolManager.EquipmentEvolNeed need in needMaterialList )
		{
			if( need.material == null )
			{
				continue;
			}
			int have = GameStateManager.Inventory.GetMaterialCount( need.material.cn );
			// Only what is short is listed.
			if( need.needNum <= have )
			{
				continue;
			}
			MaterialIcon icon;
			if( index < m_vMaterialList.Count )
			{
				icon = m_vMaterialList[index];
			}
			else
			{
				GameObject obj = Util.InstantiateInChildren( m_goMaterialIconPrefab, m_sUseListGrid.transform );
				icon = obj.GetComponent<MaterialIcon>();
				m_vMaterialList.Add( icon );
			}
			index++;
			icon.SetParam( need.material, false, need.needNum - have, false, false );
			icon.gameObject.SetActive( true );
		}
		m_sUseListGrid.Reposition();

		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	// 実行ボタン
	public void OnExecButton()
	{
		Close( EAction.ePROGRESS );
	}

	// キャンセルボタン
	public void OnCancelButton()
	{
		Close( EAction.eCANCEL );
	}

	private void Close( EAction act )
	{
		if( m_sDelegate != null )
		{
			m_sDelegate( act );
		}
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		m_sAnim.ResetTweenReverse();
		// As EquipMixConfirm: the reverse tween plays before the window goes.
		Invoke( "OnClose", 0.2f );
	}

	private void OnClose()
	{
		gameObject.SetActive( false );
	}
}

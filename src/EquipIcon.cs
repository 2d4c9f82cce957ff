using UnityEngine;

/// <summary>
/// Icon of one piece of gear in the equipment lists: picture, rarity stars, level, the value the
/// list is sorted by, and the marks for grey-out, protection, equipped, sale, modifier, selection
/// (with its order number), selection effect and evolution.
/// </summary>
public class EquipIcon : MonoBehaviour
{
	/// <summary>
	/// Which value the status label shows (the one the list is sorted by).
	/// </summary>
	public enum EDispStatus
	{
		eNONE,
		eLEVEL,
		eHP,
		eATK,
		eDEF,
		eCOST,
		eRARITY,
	}

	public UITexture	m_texIcon;				// 装備アイコン
	public UISprite[]	m_asStar;				// レアリティ星
	public UILabel		m_sLevel;				// レベル
	public UILabel		m_sStatus;				// 並び替え項目の値
	public GameObject	m_goDisable;			// グレーアウト
	public GameObject	m_goCustody;			// 保護中
	public GameObject	m_goEquip;				// 装備中
	public GameObject	m_goVend;				// 売却
	public GameObject	m_goModifier;			// 造形済み
	public GameObject	m_goSelected;			// 選択枠
	public UILabel		m_sNumber;				// 選択した順番
	public GameObject	m_goSelectEffect;		// 選択エフェクト
	public GameObject	m_goEvolOK;				// 進化可能
	public GameObject	m_goNone;				// 装備なし

	private bool		m_bSelected = false;

	public void SetParam( UserEquipItem equip, EDispStatus eDisp, bool isDisable, bool isVend )
	{
		SetParam( equip.m_masterData, equip.m_userData.level, eDisp, isDisable,
				  0 < equip.m_userData.custody, isVend, equip.m_isEquip, 0 < equip.m_userData.modifier );
	}

	public void SetParam( Master.EquipInfo master, int level, EDispStatus eDisp, bool isDisable,
						  bool isCustody, bool isVend, bool isEquip, bool isModifier )
	{
		m_goNone.SetActive( false );
		m_texIcon.gameObject.SetActive( true );
		int iconId = ( 0 < master.family_cn ) ? master.family_cn : master.cn;
		AttachAssetBundleTexture.Set( m_texIcon, "armor/" + GameStateManager.GetEquipSpriteName( iconId ) );

		int star = GameStateManager.GetRarityStarNum( master.rarity_cn );
		for( int i = 0; i < m_asStar.Length; i++ )
		{
			m_asStar[i].gameObject.SetActive( i < star );
		}

		m_sLevel.text = "Lv" + level.ToString();
		m_sLevel.gameObject.SetActive( true );

		Master.LevelInfo param = MasterData.Equip.GetLevelInfo( master, level );
		string status = null;
		switch( eDisp )
		{
		case EDispStatus.eHP:		status = ( param != null ) ? param.hp.ToString() : "0";		break;
		case EDispStatus.eATK:		status = ( param != null ) ? param.atk.ToString() : "0";		break;
		case EDispStatus.eDEF:		status = ( param != null ) ? param.def.ToString() : "0";		break;
		case EDispStatus.eCOST:		status = master.cost.ToString();								break;
		case EDispStatus.eRARITY:	status = star.ToString();										break;
		}
		m_sStatus.gameObject.SetActive( status != null );
		m_sStatus.text = ( status != null ) ? status : string.Empty;

		SetEnable( !isDisable );
		SetCustody( isCustody );
		m_goVend.SetActive( isVend );
		m_goEquip.SetActive( isEquip );
		m_goModifier.SetActive( isModifier );
		ResetSelected();
		SetEvolOK( false );
		gameObject.SetActive( true );
	}

	/// <summary>
	/// An empty slot: only the "none" mark.
	/// </summary>
	public void SetNone()
	{
		m_texIcon.gameObject.SetActive( false );
		for( int i = 0; i < m_asStar.Length; i++ )
		{
			m_asStar[i].gameObject.SetActive( false );
		}
		m_sLevel.gameObject.SetActive( false );
		m_sStatus.gameObject.SetActive( false );
		m_goCustody.SetActive( false );
		m_goVend.SetActive( false );
		m_goEquip.SetActive( false );
		m_goModifier.SetActive( false );
		ResetSelected();
		SetEvolOK( false );
		SetEnable( true );
		m_goNone.SetActive( true );
	}

	/// <summary>
	/// A disabled icon is greyed out and its button takes no touch.
	/// </summary>
	public void SetEnable( bool enable )
	{
		m_goDisable.SetActive( !enable );
		UIButton button = GetComponent<UIButton>();
		if( button != null )
		{
			button.isEnabled = enable;
		}
	}

	public void SetCustody( bool custody )
	{
		m_goCustody.SetActive( custody );
	}

	public bool GetSelected()
	{
		return m_bSelected;
	}

	public void SetSelected( bool selected )
	{
		m_bSelected = selected;
		m_goSelected.SetActive( selected );
		if( !selected )
		{
			SetNumber( 0 );
		}
	}

	/// <summary>
	/// The selection order; 0 or less shows no number.
	/// </summary>
	public void SetNumber( int num )
	{
		m_sNumber.gameObject.SetActive( 0 < num );
		m_sNumber.text = ( 0 < num ) ? num.ToString() : string.Empty;
	}

	public void ResetSelected()
	{
		SetSelected( false );
		SetSelectEffect( false );
	}

	public void SetSelectEffect( bool enable )
	{
		m_goSelectEffect.SetActive( enable );
	}

	public void SetEvolOK( bool ok )
	{
		m_goEvolOK.SetActive( ok );
	}
}

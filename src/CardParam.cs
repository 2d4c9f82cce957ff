using UnityEngine;

/// <summary>
/// A card of a piece of gear (the card_S / card_M prefabs): card picture of its family, name,
/// level, rarity stars and the modifier mark.
/// </summary>
public class CardParam : MonoBehaviour
{
	public UITexture	m_texCard;				// カード絵
	public UILabel		m_sName;				// 名前
	public UILabel		m_sLevel;				// レベル
	public UISprite[]	m_asStar;				// レアリティ星
	public GameObject	m_goModifier;			// 造形済み

	public void Init( InventoryEquipInfo info )
	{
		Init( MasterData.Equip.Find( info.cn ), info.level );
		m_goModifier.SetActive( 0 < info.modifier );
	}

	public void Init( Master.EquipInfo info, int level )
	{
		if( info == null )
		{
			return;
		}
		int cardId = ( 0 < info.family_cn ) ? info.family_cn : info.cn;
		AttachAssetBundleTexture.Set( m_texCard, GameDefine.GetCardAssetPathNormal( cardId ) );
		m_sName.text = info.name;
		m_sLevel.text = "Lv" + level.ToString();

		int star = GameStateManager.GetRarityStarNum( info.rarity_cn );
		for( int i = 0; i < m_asStar.Length; i++ )
		{
			m_asStar[i].gameObject.SetActive( i < star );
		}
		m_goModifier.SetActive( false );
	}

	/// <summary>
	/// Raises every widget of the card by depth, so that it draws above the widget it sits in.
	/// </summary>
	public void AddDepth( int depth )
	{
		foreach( UIWidget widget in GetComponentsInChildren<UIWidget>( true ) )
		{
			widget.depth += depth;
		}
	}
}

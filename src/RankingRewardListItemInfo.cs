/*
 * Fills one ranking reward row with a name label and an icon, with an Init overload for each
 * reward kind: item, equipment, character, material and modifier. Each overload looks up the
 * reward's cn in the matching MasterData table, writes the name with a "×" count, activates the
 * icon object and hands a texture path to AttachAssetBundleTexture.
 */
using UnityEngine;

public class RankingRewardListItemInfo : MonoBehaviour
{
	public UILabel		m_sName;
	public UIButton		m_sInfo;
	public UITexture	m_sIcon;

	public void
	Init( Master.RankingRewardBase.Item item )
	{
		//	グローバル
		Master.ItemInfo	info = MasterData.Item.Find( item.cn );
		// The count comes from the reward entry, so an item reward with count 3 reads as its
		// master name followed by " × 3".
		m_sName.text = info.name + " × " + item.count;

		//	アイコン
		m_sIcon.gameObject.SetActive( true );
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetItemIconTexturePath( info ), null, true );
	}

	public void
	Init( Master.RankingRewardBase.Equip equip )
	{
		//	グローバル
		Master.EquipInfo	info = MasterData.Equip.Find( equip.cn );
		Master.RarityInfo	rarity = MasterData.Rarity.Find( info.rarity_cn );


		//	アイコン　装備なので星表示
		int		icon_no = 0;
		// The icon is picked by the rarity's star count, so a 3-star equip uses Equip3; a star
		// value outside 1 to 5 leaves icon_no at 0.
		switch( rarity.star )
		{
		case 1:	icon_no = (int)CommonIcon.EType.Equip1;	break;
		case 2:	icon_no = (int)CommonIcon.EType.Equip2;	break;
		case 3:	icon_no = (int)CommonIcon.EType.Equip3;	break;
		case 4:	icon_no = (int)CommonIcon.EType.Equip4;	break;
		case 5:	icon_no = (int)CommonIcon.EType.Equip5;	break;
		}

		m_sIcon.gameObject.SetActive( true );
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetCommonIconTexturePath( icon_no ), null, true );

		// Equipment and character rows always show "× 1", because no count is read from these
		// reward types.
		m_sName.text = info.name + " × 1";
	}

	public void
	Init( Master.RankingRewardBase.Chara chara )
	{
		//	キャラ
		m_sIcon.gameObject.SetActive( true );
		int		icon_no = (int)CommonIcon.EType.Chara;
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetCommonIconTexturePath( icon_no ), null, true );
		

		//	グローバル
		Master.CharaInfo	info = MasterData.Chara.Find( chara.cn );

		m_sName.text = info.name + " × 1";
	}

	public void
	Init( Master.RankingRewardBase.Material material )
	{
		//	アイコン
		m_sIcon.gameObject.SetActive( true );
		// The material icon path is built straight from the reward's cn, while the name still
		// comes from the looked-up MasterData entry.
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetMaterialIconTexturePath( material.cn ), null, true );

		Master.MaterialInfo	info = MasterData.Material.Find( material.cn );
		m_sName.text = info.name + " × " + material.count;
	}

	public void
	Init( Master.RankingRewardBase.Modifier modifier )
	{
		//	アイコン
		m_sIcon.gameObject.SetActive( true );
		// Modifier rows always use common icon number 0.
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetCommonIconTexturePath( 0 ), null, true );

		Master.ModifierInfo	info = MasterData.Modifier.Find( modifier.cn );
		m_sName.text = info.name + " × " + modifier.count;
	}
}

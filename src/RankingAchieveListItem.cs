/*
 * Shows one achievement reward row: its title, required points and icons, plus a marker once the
 * player's points reach the requirement. The title gets a multiplier when the reward is a single
 * entry. An info button appears only for equipment rewards and opens an equipment detail dialog
 * for the last equipment entry.
 */
using UnityEngine;

public class RankingAchieveListItem : MonoBehaviour
{
	public UILabel		m_sPoint;
	public UILabel		m_sName;
	public UIButton		m_sInfo;
	public UITexture	m_sIcon;
	public UITexture	m_sPointIcon;

	public GameObject	m_goGet;

	//---------------------------------------------------
	//　取得・パラメータ
	//---------------------------------------------------
	Master.RankingRewardBase.ItemPack	m_sRewardInfo;
	Master.RankingRewardBase.Equip		m_sEquipInfo;

	int									m_iRewardNum;

	//---------------------------------------------------
	//　初期化
	//---------------------------------------------------
	public void	Init( RankingInfo user, Master.RankingInfo master, Master.AchieveRewardDetail achieve )
	{
		m_sEquipInfo	= null;
		m_sRewardInfo	= null;

		// Fills m_iRewardNum, which decides whether the title gets a multiplier.
		CheckRewardNum( achieve );
		if( 0 < m_iRewardNum ) {
			m_sName.text	= achieve.title + " ｘ " + m_iRewardNum;
		} else {
			m_sName.text	= achieve.title;
		}
		m_sPoint.text	= achieve.point.ToString();

		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetCommonIconTexturePath( achieve.icon ) );
		AttachAssetBundleTexture.Set( m_sPointIcon, GameStateManager.GetCommonIconTexturePath( master.point_icon ) );

		SetButton( achieve );

		// For example, a requirement of 500 with my_point 500 shows the marker, and my_point 499
		// hides it.
		m_goGet.SetActive( achieve.point <= user.my_point );
		// Ten-digit zero padding makes name order match point order for the parent grid's
		// alphabetic sort, e.g. "0000000500" comes before "0000001200".
		gameObject.name	= achieve.point.ToString( "D10" );
	}

	//---------------------------------------------------
	//　報酬物確認
	//---------------------------------------------------
	private void	CheckRewardNum( Master.RankingRewardBase reward )
	{
		// reward.reward must be set; each of its arrays may be null and is then skipped.
		Master.RankingRewardBase.ItemPack	rwd		= reward.reward;
		m_iRewardNum								= 0;
		int									conbCnt	= 0;

		if( rwd.item != null ) {
			for( int i = 0; i < rwd.item.Length; i++ ) {
				// Items, materials and modifiers add their count, while equipment and characters
				// add one per entry.
				m_iRewardNum	+= rwd.item[i].count;
				conbCnt++;
			}
		}

		if( rwd.equip != null ) {
			for( int i = 0; i < rwd.equip.Length; i++ ) {	
				m_iRewardNum++;
				conbCnt++;
			}
		}
		
		if( rwd.chara != null ) {
			for( int i = 0; i < rwd.chara.Length; i++ ) {
				m_iRewardNum++;
				conbCnt++;
			}
		}
		
		if( rwd.material != null ) {
			for( int i = 0; i < rwd.material.Length; i++ ) {
				m_iRewardNum	+= rwd.material[i].count;
				conbCnt++;
			}
		}
		
		if( rwd.modifier != null ) {
			for( int i = 0; i < rwd.modifier.Length; i++ ) {
				m_iRewardNum	+= rwd.modifier[i].count;
				conbCnt++;
			}
		}

		// With more than one entry in total, the number drops to 0 so the title shows no
		// multiplier. For example, one item of count 5 gives "ｘ 5", but that item plus one
		// equipment gives none.
		if( 1 < conbCnt ) {
			m_iRewardNum	= 0;
		}
	}

	//---------------------------------------------------
	//　遷移ボタン
	//---------------------------------------------------
	private void	SetButton( Master.RankingRewardBase reward )
	{
		Master.RankingRewardBase.ItemPack	rwd		= reward.reward;
		m_sRewardInfo								= rwd;

		m_sInfo.gameObject.SetActive( false );
		if( rwd.equip != null ) {
			if( 0 < rwd.equip.Length ) {
				m_sInfo.gameObject.SetActive( true );

				// After the loop m_sEquipInfo holds the last equipment entry, which is what
				// OnDispInfo shows.
				foreach( Master.RankingRewardBase.Equip equip in m_sRewardInfo.equip ) {
					m_sEquipInfo	= equip;
				}
			}
		}
	}

	//---------------------------------------------------
	//　報酬アイテム詳細ダイアログ制御
	//---------------------------------------------------
	public void	OnDispInfo()
	{
		// Rewards without equipment leave m_sEquipInfo null from Init, so the button does nothing.
		if( m_sEquipInfo == null ) {
			return;
		}

		DetailEquip	d		= DetailEquip.Create();
		d.InitDefault( m_sEquipInfo.cn, m_sEquipInfo.level );
	}
}

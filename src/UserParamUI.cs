/*
 * Fills the player's currency and inventory labels from GameStateManager and builds the boost
 * panel beneath them. Every label is optional and is skipped when unassigned. UpdateInfo runs on
 * Start and again whenever the static Modify broadcasts it. It ends in BoostInit, which hides the
 * panel root and lets each active boost or the benediction switch it back on.
 */
using UnityEngine;
using System;

public class UserParamUI : MonoBehaviour {

	public		UILabel		m_sMoney;		//zel
	public		UILabel		m_sGold;
	public		UILabel		m_sGoldWhale;
	public		UILabel		m_sSilverWhale;
	public		UILabel		m_sDragonCoin;	//ラヴィ
	public		UILabel		m_sEventCoin;	//クロ
	public		UILabel		m_sTicket;		//チケット
	public		UILabel		m_sEquipNum;	//装備
	public		UILabel		m_sRecoverItem;	//クリスタル回復アイテム
	public		UILabel		m_sRefleshItem;	//リセット石

	//ブースト
	public		GameObject	m_goBoostRoot;
	public		UIGrid		m_sBoostGrid;
	public		UIGrid		m_sBoostDetailGrid;
	/// <summary>
	/// Serializable so each boost's compact entry and its detail entry can be assigned in the
	/// inspector; both are shown or hidden together.
	/// </summary>
	[Serializable]
	public class BoostItem {
		public		GameObject	goRoot;			//入れ物
		public		UITexture	sIcon;			//アイコン
		public		UILabel		sCount;			//カウント
		public		GameObject	goDetailRoot;	//入れ物
		public		UILabel		sName;			//名前
		public		UILabel		sDetail;		//説明
		public		UITexture	sDetailIcon;	//アイコン
		public		UILabel		sDetailCount;	//カウント
	}
	public		BoostItem	m_sBenediction;		//精霊の祝福
	public		BoostItem	m_sEXPBoost;		//経験値ブースト
	public		BoostItem	m_sDropBoost;		//ドロップ率ブースト

	void Start () {
		UpdateInfo();
	}

	/// <summary>
	/// Virtual, so a subclass can refresh extra fields while still being reached by the broadcast
	/// from Modify.
	/// </summary>
	public	virtual		void		UpdateInfo() {
		if( null != m_sMoney ) {
			m_sMoney.text		= GameStateManager.Common.Money.ToString();
		}
		if( null != m_sGoldWhale ) {
			m_sGoldWhale.text	= GameStateManager.Common.GoldWhale.ToString();
		}
		if( null != m_sSilverWhale ) {
			m_sSilverWhale.text	= GameStateManager.Common.SilverWhale.ToString();
		}
		if( null != m_sGold ) {
			m_sGold.text		= GameStateManager.Common.GameMoney.ToString();
		}
		if( null != m_sDragonCoin ) {
			m_sDragonCoin.text	= GameStateManager.Common.DragonCoin.ToString();
		}
		if( null != m_sEventCoin ) {
			m_sEventCoin.text	= GameStateManager.Common.EventCoin.ToString();
		}
		if( null != m_sTicket ) {
			m_sTicket.text		= GameStateManager.Common.Ticket.ToString();
		}
		if( null != m_sEquipNum ) {
			// Shows the held count over the limit, e.g. "45/100".
			m_sEquipNum.text	= GameStateManager.Inventory.equip.Length + "/" + GameStateManager.Inventory.equip_limit;
		}
		if( null != m_sRecoverItem ) {
			m_sRecoverItem.text	= GameStateManager.Inventory.GetItemCount((int)EItem.eHP_HEAL).ToString();
		}
		if( null != m_sRefleshItem ) {
			m_sRefleshItem.text	= GameStateManager.Inventory.GetItemCount((int)EItem.eSTATUS_HEAL).ToString();
		}

		BoostInit();
	}

	//ブースト初期化
	public	void		BoostInit()
	{
		if( null == m_goBoostRoot ) { return; }
		// Hidden first so the root stays hidden unless SetBenedictionInfo or SetBoostInfo finds
		// something active.
		m_goBoostRoot.SetActive(false);
		//精霊の祝福
		SetBenedictionInfo();
		SetBoostInfo( m_sDropBoost, EBoostType.eDROP_ITEM );
		SetBoostInfo( m_sEXPBoost, EBoostType.eBATTLE_EXP );

		// Repositioned last so the grids lay out only the entries left active.
		if( null != m_sBoostGrid ) {
			m_sBoostGrid.Reposition();
		}
		if( null != m_sBoostDetailGrid ) {
			m_sBoostDetailGrid.Reposition();
		}
	}

	//ブースト情報表示
	public	void		SetBoostInfo( BoostItem item, EBoostType type )
	{
		// Without a root the item is left untouched; otherwise both entries are hidden before any
		// check, so an expired or missing boost stays hidden.
		if( null == item.goRoot ) { return; }
		item.goRoot.SetActive(false);
		item.goDetailRoot.SetActive(false);
		if( null == GameStateManager.Boost ) { return; }
		//取得
		BoostData data	= GameStateManager.Boost.Find( (int)type );
		// A missing record or a null or empty close date leaves the entry hidden; otherwise
		// close_date must be text DateTime.Parse accepts, or the parse throws.
		if( null == data || null == data.close_date || string.Empty == data.close_date )
		{
			return;
		}
		DateTime	closeDate	= DateTime.Parse( data.close_date );
		// A boost that closes at or before server time counts as expired.
		if( closeDate <= GameStateManager.GetServerNow() )
		{
			return;
		}
		
		//ブースト
		Master.BoostInfo boost	= MasterData.Boost.FindByType( data.type );
		Master.BoostType info	= MasterData.Boost.FindType( data.type );

		item.sName.text			= boost.name;
		item.sDetail.text		= boost.detail;
		AttachAssetBundleTexture.Set( item.sIcon, GameStateManager.GetItemIconTexturePath( info.icon_cn, false ), null, true );

		//表示
		TimeSpan	timespan	= closeDate - GameStateManager.GetServerNow();
		string		timestr		= Util.GetTimeSpanString( timespan );
		// If the remaining-time text comes back empty, both count labels are cleared rather than
		// left stale.
		if( timestr != string.Empty ) {
			item.sCount.text		= timestr;
			item.sDetailCount.text	= timestr;
		}
		else {
			item.sCount.text		= string.Empty;
			item.sDetailCount.text	= string.Empty;
		}
		item.goRoot.SetActive(true);
		item.goDetailRoot.SetActive(true);
		m_goBoostRoot.SetActive( true );
	}

	//精霊の祝福
	public	void		SetBenedictionInfo()
	{
		if( null == m_sBenediction.goRoot ) { return; }
		// Shown only while the benediction has uses left; its icon comes from the first item of
		// the linked price entry.
		if( null != GameStateManager.Benediction && 0 < GameStateManager.Benediction.count )
		{
			Master.BenedictionInfo benediction	= MasterData.Benediction.Find( GameStateManager.Benediction.cn );
			Master.PriceInfo price		= MasterData.Price.Find( benediction.price_cn );

			m_sBenediction.sName.text	= benediction.name;
			m_sBenediction.sDetail.text	= benediction.detail;


			AttachAssetBundleTexture.Set( m_sBenediction.sIcon, GameStateManager.GetItemIconTexturePath( price.item[0].cn, false ), null, true );
			AttachAssetBundleTexture.Set( m_sBenediction.sDetailIcon, GameStateManager.GetItemIconTexturePath( price.item[0].cn, false ), null, true );

			if( null != m_sBenediction.sCount ) {
				// Shown as the count followed by 回, e.g. "3回"; the detail label is set only when
				// the compact one exists.
				m_sBenediction.sCount.text			= GameStateManager.Benediction.count + "回";
				m_sBenediction.sDetailCount.text	= GameStateManager.Benediction.count + "回";
			}

			m_sBenediction.goRoot.SetActive(true);
			m_sBenediction.goDetailRoot.SetActive(true);

			// Besides the panel root, this also activates the parent of the boost grid.
			m_sBoostGrid.transform.parent.gameObject.SetActive( true );
			m_goBoostRoot.SetActive( true );
		}
		else
		{
			m_sBenediction.goRoot.SetActive(false);
			m_sBenediction.goDetailRoot.SetActive(false);
		}
	}



	public	static	void	Modify()
	{
		GameObject[] aroot = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		// Only root objects are messaged, since BroadcastMessage reaches all their children;
		// DontRequireReceiver keeps objects without UpdateInfo from raising errors.
		foreach (GameObject gameObject in aroot) {
			if (gameObject && gameObject.transform.parent == null) {
				gameObject.gameObject.BroadcastMessage("UpdateInfo", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

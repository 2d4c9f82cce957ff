/*
 * Runs the blessing screen: Start requests the blessing and shop master data, starts loading the
 * Live2D bundle, hooks the home close event and plays the tutorial or entry voice. Update polls
 * until the bundle is loaded and then places the model once. When the data arrives, one list item
 * is built per unlocked blessing. Blessing sends a purchase request, and a successful reply plays
 * the effect and refreshes both shops and every list item.
 */
using System.Collections.Generic;
using UnityEngine;

using Master;

/// <summary>
/// 鯨マネージャー
/// </summary>
public class WhaleManager : MonoBehaviour
{
	//======================================================================
	// 変数
	//======================================================================
	// Live2Dアセットバンドルパス
	const string csLIVE2DPATH = "adv/model/live2D_Model_1003";

	public TradeEquipShopManager m_sEquipShop;		//!< 交易所(装備

	public TradeShopManager		m_sItemShop;		//!< 交易所(アイテム

	public GameObject m_goLive2DArea;				//!< マリアローズ表示場所

	public GameObject m_goBlessingEffect;			//!< 加護エフェクト

	public GameObject	m_goListItemPrefab;			//!< 加護リストプレハブ

	public UIGrid		m_sGrid;					//!< グリッド

	public TutorialMessageWindow	m_sTutorialMsg;		// チュートリアルウィンドウ

	/// <summary>
	/// Stays null until Update instantiates the loaded model; the null check there keeps it from
	/// being created again each frame.
	/// </summary>
	private ADV.Live2DCharaModel m_sChara;

	// リストアイテム
	private List<WhaleListItem>		m_vListItem = new List<WhaleListItem>();
	
	// セットアップ
	void Start()
	{
		// 加護リスト取得
		NetworkManager.GetMasterData( new EMasterData[]{ EMasterData.eBENEDICTION, EMasterData.eSHOP }, ReceiveList );
		if( AssetBundleManager.IsLoad( csLIVE2DPATH ) == false )
		{
			AssetBundleManager.Load( csLIVE2DPATH );
		}

		HomeManagerBase sBase = FindObjectOfType<HomeManagerBase>();
		if( null != sBase ){
			// Plain assignment, so any close handler already set on the base is replaced by
			// OnClose.
			sBase.CloseEvent = OnClose;
		}

		// チュートリアル
		if( GameStateManager.Tutorial.IsClear(ETutorial.eSUB_WHALE) == false )
		{
			// The clear is reported on entry, before the tutorial message is shown.
			NetworkManager.TutorialClear( ETutorial.eSUB_WHALE );
			string[] asText = TextManager.GetSplit( ETextType.tutorial, 35 );
			m_sTutorialMsg.Init( asText );
			Sound_Manager.VO.PlayMariaroseVo( EVoiceMariaroseKind.eGACHA_FIRST_IN );
		}
		else
		{
			Sound_Manager.VO.PlayMariaroseVo( EVoiceMariaroseKind.eGACHA_IN );
		}
	}

	void Update()
	{
		if( null == m_sChara &&
			AssetBundleManager.IsLoad( csLIVE2DPATH ) == true )
		{
			m_sChara = Util.InstantiateInChildren( AssetBundleManager.Get( csLIVE2DPATH )[0], m_goLive2DArea.transform ).GetComponent<ADV.Live2DCharaModel>();
		}
	}

	//! 閉じる
	public void OnClose()
	{
		Sound_Manager.VO.PlayMariaroseVo( EVoiceMariaroseKind.eGACHA_OUT );
	}

	//! リスト受信コールバック
	private void ReceiveList( EAction act )
	{
		// Unity's overloaded == makes a destroyed component compare equal to null, so a reply
		// arriving after the screen is gone is ignored.
		if( null == this )	return;

		if( act == EAction.ePROGRESS )
		{
			CreateList();
		}
	}

	//! リスト生成
	private void CreateList()
	{
		for( int i = 0; i < MasterData.Benediction.list.Length; ++i )
		{
			// 解放条件があり、解放済みでないなら追加しない
			if( UnlockManager.IsUnlock( MasterData.Benediction.list[i].unlock_cn ) == false )
			{
				continue;
			}
			
			// Items are only appended, so m_vListItem holds exactly the entries shown in the grid.
			GameObject obj = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
			
			WhaleListItem item = obj.GetComponent<WhaleListItem>();
			item.Init( MasterData.Benediction.list[i] );
			
			m_vListItem.Add( item );
		}

		// Called once after all children exist, so the grid lays out the whole list in one pass.
		m_sGrid.Reposition();
	}

	//! 加護
	public void Blessing( Master.BenedictionInfo info )
	{
		PriceInfo sPrice = MasterData.Price.Find( info.price_cn );
		PriceItem sItem = sPrice.item[0];
		// Only the first price entry is paid, with a quantity of 1.
		NetworkManager.Benediction( info.cn, 1, sItem.cn, sItem.count, ReceiveBenediction );
	}

	//! 加護受信
	public void ReceiveBenediction( EAction act )
	{
		if( act != EAction.ePROGRESS )	return;

		EffectStart();
		// Runs after the effect starts, so each list item re-runs its Check against the new state.
		ResetBuyState();
	}

	// 購入状態リセット
	public void ResetBuyState()
	{
		m_sEquipShop.Reset();
		m_sItemShop.Reset();

		foreach( WhaleListItem item in m_vListItem )
		{
			item.Check();
		}
	}

	//! 加護のエフェクト開始
	public void EffectStart()
	{
		LauncherManager sLauncher = FindObjectOfType<LauncherManager>();
		sLauncher.Dismiss();
		
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWHALE_BOOST );
		Sound_Manager.VO.PlayMariaroseVo( EVoiceMariaroseKind.eWHALE_DECIDE );
		
		// 加護説明ウィンドウを非表示にする.
		WhaleBlessingNow sBlessingNow = FindObjectOfType<WhaleBlessingNow>();
		if( null != sBlessingNow )
		{		
			sBlessingNow.Out();
		}
		
		m_goBlessingEffect.SetActive( true );
	}
}

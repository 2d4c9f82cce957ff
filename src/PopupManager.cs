using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ポップアップ : a window with a title, a message and buttons. A click closes it and hands the
/// button's action (and opens its URL for eOPENURL) to the delegate given at creation. Popups
/// built from a prefab of their own (PopupAbility, PopupQuest...) derive from this class.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public delegate void Result( EAction act );

	public UILabel		m_sTitle;		//!< タイトル
	public UILabel		m_sContent;		//!< 本文
	public UIGrid		m_sButtonGrid;	//!< ボタンの並び
	public UIButton		m_sButton;		//!< ボタンの雛形

	class ButtonInfo
	{
		public UIButton button;
		public EAction action;
		public string url;
	}
	List<ButtonInfo> m_vButton = new List<ButtonInfo>();
	Result m_dResult;

	#region 生成
	/// <summary>
	/// A message with one button that ends in ePROGRESS.
	/// </summary>
	public static GameObject Create( string message, Result del = null, ESEMenuKind se = ESEMenuKind.eWINDOW_OPEN )
	{
		return Create( message, EAction.ePROGRESS, del, se );
	}

	/// <summary>
	/// A message with one button that ends in act.
	/// </summary>
	public static GameObject Create( string message, EAction act, Result del, ESEMenuKind se )
	{
		PopupManager popup = Open<PopupManager>( "UI/Common/Popup", string.Empty, message, del, se );
		popup.SetAction( 0, act, string.Empty );
		return popup.gameObject;
	}

	/// <summary>
	/// A popup as the server describes it: title, message and its buttons (name, action, url).
	/// </summary>
	public static GameObject Create( DispPopupInfo info, Result del, ESEMenuKind se = ESEMenuKind.eWINDOW_OPEN )
	{
		PopupManager popup = Open<PopupManager>( "UI/Common/Popup", info.title, info.message, del, se );
		if ( info.button == null || info.button.Count == 0 ) {
			popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		} else {
			for ( int i = 0; i < info.button.Count; i++ ) {
				popup.SetAction( i, (EAction)info.button[ i ].action, info.button[ i ].url );
				if ( !string.IsNullOrEmpty( info.button[ i ].name ) ) {
					popup.SetButtonName( i, info.button[ i ].name );
				}
			}
		}
		return popup.gameObject;
	}

	/// <summary>
	/// はい (ePROGRESS) / いいえ (eCANCEL)
	/// </summary>
	public static GameObject CreateYesNo( string message, Result del, ESEMenuKind se = ESEMenuKind.eWINDOW_OPEN )
	{
		PopupManager popup = Open<PopupManager>( "UI/Common/Popup", string.Empty, message, del, se );
		popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		popup.SetAction( 1, EAction.eCANCEL, string.Empty );
		return popup.gameObject;
	}

	/// <summary>
	/// 購入確認 (はい / いいえ) for a shop row paid with entry priceIndex of its price.
	/// </summary>
	public static GameObject CreateBuyConfirm( Master.ShopInfo info, int priceIndex, Result del )
	{
		return CreateBuyConfirmSimple( info, MasterData.Price.Find( info.price_cn ).item[ priceIndex ], del );
	}

	/// <summary>
	/// 購入確認 (はい / いいえ) for a shop row paid with price; はい only when enough is held.
	/// </summary>
	public static GameObject CreateBuyConfirmSimple( Master.ShopInfo info, Master.PriceItem price, Result del )
	{
		int held = HeldCount( price.cn );
		string message = string.Format( "「{0}」を購入しますか？\r\n{1}×{2} (所持数 {3})", info.name, ItemName( price.cn ), price.count, held );
		GameObject obj = CreateYesNo( message, del );
		obj.GetComponent<PopupManager>().SetButtonEnable( 0, price.count <= held );
		return obj;
	}

	/// <summary>
	/// 使用確認 (はい / いいえ) for one of an item; はい only while one is held.
	/// </summary>
	public static GameObject CreateUseConfirm( int itemCn, Result del )
	{
		int held = HeldCount( itemCn );
		GameObject obj = CreateYesNo( string.Format( "「{0}」を使用しますか？\r\n(所持数 {1})", ItemName( itemCn ), held ), del );
		obj.GetComponent<PopupManager>().SetButtonEnable( 0, 0 < held );
		return obj;
	}

	static int HeldCount( int itemCn )
	{
		if ( GameStateManager.Inventory == null ) {
			return 0;
		}
		// Counted as the game counts a price: with what is held under the item's alias.
		return ( MasterData.Item.Find( itemCn ) != null ) ? GameStateManager.GetInventoryItemNum( itemCn ) : GameStateManager.Inventory.GetItemCount( itemCn );
	}

	static string ItemName( int itemCn )
	{
		Master.ItemInfo item = MasterData.Item.Find( itemCn );
		return ( item != null ) ? item.name : string.Empty;
	}

	/// <summary>
	/// The messages one after another; each close goes to each, and end runs after the last one
	/// (at once when there is none).
	/// </summary>
	public static void CreateByList( string[] messages, Action end, Result each = null )
	{
		ShowInTurn( messages.Length, i => Create( messages[ i ], EAction.ePROGRESS, null, ESEMenuKind.eWINDOW_OPEN ), end, each );
	}

	/// <summary>
	/// The server's popups of one timing, one after another, then end.
	/// </summary>
	public static void CreateByList( DispPopupInfoList popup, ETiming timing, Action end )
	{
		var list = new List<DispPopupInfo>();
		if ( popup != null && popup.list != null ) {
			list = popup.list.FindAll( x => x.timing == (int)timing );
		}
		ShowInTurn( list.Count, i => Create( list[ i ], null ), end, null );
	}

	/// <summary>
	/// AP不足 : offers the AP recovery item; eRETRY once AP has been recovered, eCANCEL otherwise.
	/// </summary>
	public static GameObject CreateRecoverAP( Result del, ESEMenuKind se = ESEMenuKind.eALEAT )
	{
		return PopupRecovAP.Create( PopupRecovAP.EMode.eRECOVER_AP, del, se );
	}

	/// <summary>
	/// 全滅時のコンティニュー : eRETRY once the battle may go on, eCANCEL when the player gives up.
	/// </summary>
	public static GameObject CreateBattleContinue( Result del )
	{
		return PopupRecovAP.Create( PopupRecovAP.EMode.eCONTINUE, del, ESEMenuKind.eALEAT );
	}

	/// <summary>
	/// Instantiates the prefab at path, fills in title, message and delegate, and plays the opening
	/// sound se.
	/// </summary>
	protected static T Open<T>( string path, string title, string message, Result del, ESEMenuKind se ) where T : PopupManager
	{
		if ( se != ESEMenuKind.eNONE && Sound_Manager.IsInstance ) {
			Sound_Manager.SE.PlaySE( se );
		}
		GameObject obj = Instantiate( Resources.Load( path ) ) as GameObject;
		obj.name = System.IO.Path.GetFileName( path );
		T popup = obj.GetComponent<T>();
		popup.m_sTitle.text = title ?? string.Empty;
		popup.SetContent( message );
		popup.SetDelegate( del );
		return popup;
	}

	static void ShowInTurn( int count, Func<int, GameObject> show, Action end, Result each )
	{
		int index = 0;
		Result next = null;
		next = act => {
			if ( each != null && 0 < index ) {
				each( act );
			}
			if ( index < count ) {
				GameObject obj = show( index++ );
				obj.GetComponent<PopupManager>().SetDelegate( next );
			} else if ( end != null ) {
				end();
			}
		};
		next( EAction.eNONE );
	}
	#endregion

	#region 設定
	public void SetContent( string text )
	{
		m_sContent.text = text ?? string.Empty;
	}

	public void SetDelegate( Result del )
	{
		m_dResult = del;
	}

	/// <summary>
	/// Button index (made from the template when it does not exist yet) ends in act; an eOPENURL
	/// button opens url.
	/// </summary>
	public void SetAction( int index, EAction act, string url )
	{
		while ( m_vButton.Count <= index ) {
			GameObject obj = NGUITools.AddChild( m_sButtonGrid.gameObject, m_sButton.gameObject );
			obj.name = "Button" + m_vButton.Count;
			obj.SetActive( true );
			var info = new ButtonInfo() { button = obj.GetComponent<UIButton>() };
			int i = m_vButton.Count;
			info.button.onClick.Add( new EventDelegate( () => OnButton( i ) ) );
			m_vButton.Add( info );
		}
		m_vButton[ index ].action = act;
		m_vButton[ index ].url = url;
		SetButtonName( index, DefaultName( act ) );
		// The template only serves as a model.
		m_sButton.gameObject.SetActive( false );
		m_sButtonGrid.Reposition();
	}

	public void SetButtonName( int index, string name )
	{
		GameObject obj = m_vButton[ index ].button.gameObject;
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if ( label == null ) {
			GameObject child = new GameObject( "Label" );
			child.transform.parent = obj.transform;
			label = child.AddComponent<UILabel>();
		}
		label.text = name;
	}

	public void SetButtonEnable( int index, bool enable )
	{
		m_vButton[ index ].button.isEnabled = enable;
	}

	static string DefaultName( EAction act )
	{
		switch ( act ) {
		case EAction.eCANCEL:	return "いいえ";
		case EAction.eRETRY:	return "再試行";
		case EAction.eOPENURL:	return "開く";
		case EAction.ePURCHASE:	return "購入する";
		case EAction.eTITLE:	return "タイトルへ";
		}
		return "はい";
	}
	#endregion

	/// <summary>
	/// ボタン押下 : closes the popup, opens the URL of an eOPENURL button, then hands the action on.
	/// </summary>
	protected virtual void OnButton( int index )
	{
		ButtonInfo info = m_vButton[ index ];
		if ( !info.button.isEnabled ) {
			return;
		}
		Destroy( gameObject );
		if ( info.action == EAction.eOPENURL && !string.IsNullOrEmpty( info.url ) ) {
			Application.OpenURL( info.url );
		}
		if ( m_dResult != null ) {
			m_dResult( info.action );
		}
	}
}

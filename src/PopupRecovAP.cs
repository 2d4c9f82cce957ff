using UnityEngine;

/// <summary>
/// AP回復 / コンティニュー : offers the AP recovery item. Using it recovers AP (or lets the lost
/// battle go on) and ends in eRETRY; declining, or a refusal by the server, ends in eCANCEL.
/// </summary>
public class PopupRecovAP : PopupManager
{
	public enum EMode
	{
		eRECOVER_AP,	//!< AP不足
		eCONTINUE,		//!< 全滅時のコンティニュー
	}

	/// <summary>
	/// What paid for the last recovery or continue (1: the AP recovery item).
	/// </summary>
	public static int UseItem = 0;

	public static GameObject Create( EMode mode, Result del, ESEMenuKind se )
	{
		int held = ( GameStateManager.Inventory != null ) ? GameStateManager.Inventory.GetItemCount( (int)EItem.eSTAMINA ) : 0;
		string message = ( mode == EMode.eRECOVER_AP ) ? "APが足りません。\r\nAP回復薬を使って回復しますか？" : "コンティニューしますか？\r\nAP回復薬を1つ使います。";
		PopupRecovAP popup = Open<PopupRecovAP>( "UI/Common/PopupRecovAP", string.Empty, message + "\r\n(所持数 " + held + ")", null, se );
		popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		popup.SetButtonName( 0, "使う" );
		popup.SetButtonEnable( 0, 0 < held );
		popup.SetAction( 1, EAction.eCANCEL, string.Empty );
		popup.SetButtonName( 1, "やめる" );
		popup.SetDelegate( act => {
			if ( act != EAction.ePROGRESS ) {
				if ( del != null ) { del( EAction.eCANCEL ); }
				return;
			}
			UseItem = 1;
			APIResult done = res => {
				bool ok = ( res == EAction.ePROGRESS && GameStateManager.ResData.api != null && GameStateManager.ResData.api.status == (int)EAPIState.eSUCCESS );
				if ( del != null ) { del( ok ? EAction.eRETRY : EAction.eCANCEL ); }
			};
			if ( mode == EMode.eRECOVER_AP ) {
				NetworkManager.RecoveryAP( (int)EItem.eSTAMINA, done );
			} else {
				QuestManager.Continue( (int)EItem.eSTAMINA, false, done );
			}
		} );
		return popup.gameObject;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popups of what unlocks: the conditions a locked quest still waits for (met ones marked), and
/// what a rank-up brought. Built from its own prefab as PopupAbility is; its one button closes it
/// and hands ePROGRESS to the delegate.
/// </summary>
public class PopupUnlock : PopupManager
{
	/// <summary>
	/// One condition line: its text, its operand (UnlockManager.EOperand) and whether it is met.
	/// </summary>
	public class TextInfo
	{
		public string	text;
		public int		op;
		public bool		clear;

		public TextInfo( string text, int op, bool clear )
		{
			this.text = text;
			this.op = op;
			this.clear = clear;
		}
	}

	private const string csCLEAR_COLOR = "[00ff6b]";

	private static PopupUnlock Open( string title, string message, PopupManager.Result del )
	{
		GameObject obj = Instantiate( Resources.Load( "UI/Common/PopupUnlock" ) ) as GameObject;
		Vector3 pos = Vector3.zero;
		// In front of the screen behind it, as the other popups are.
		pos.z = -10.0f;
		obj.transform.localPosition = pos;

		PopupUnlock popup = obj.GetComponent<PopupUnlock>();
		popup.m_sTitle.text = title;
		popup.SetContent( message );
		popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		popup.SetDelegate( del );
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
		return popup;
	}

	/// <summary>
	/// The conditions of lockInfo, leaving out those of visibleInfo (met already, since the quest
	/// shows); the met ones are coloured.
	/// </summary>
	public static GameObject CreateUnlockPopup( Master.UnlockInfo lockInfo, Master.UnlockInfo visibleInfo, PopupManager.Result del )
	{
		string message = "以下の条件を満たすと解放されます";
		if( lockInfo != null )
		{
			foreach( TextInfo info in UnlockManager.GetUnlockConditionMessage( lockInfo, visibleInfo ) )
			{
				message += "\r\n" + ( info.clear ? csCLEAR_COLOR + "・" + info.text + "[-]" : "・" + info.text );
			}
		}
		return Open( "未解放", message, del ).gameObject;
	}

	/// <summary>
	/// The rank reached and what came with it, one line each.
	/// </summary>
	public static GameObject CreateRankupPopup( List<string> messages, PopupManager.Result del )
	{
		string message = string.Format( "ランクが{0}になりました", GameStateManager.User.status.rank );
		foreach( string line in messages )
		{
			message += "\r\n" + line;
		}
		Sound_Manager.SE.PlaySE( ESEMenuKind.eLEVEL_UP );
		return Open( "ランクアップ", message, del ).gameObject;
	}
}

/*
 * Shows a yes/no quit-game popup on Escape, but only while EnableKey is true.
 */
using UnityEngine;

public class CreateQuitPopupTitle : CreaeteQuitPopup
{
	public bool EnableKey{ get; set; }

	protected override void	FuncOnEscKeyDown()
	{
		if( EnableKey ) {
			PopupManager.CreateYesNo( "ゲームを終了しますか？", new PopupManager.Result( OnPopupEventDelegate ), ESEMenuKind.eWINDOW_OPEN );
		}
	}
}

/*
 * On Escape over this object, asks in a yes/no popup whether to end the game and quits the
 * application on ePROGRESS. Cancel does nothing.
 */
using UnityEngine;

public class CreaeteQuitPopup : BaseEscKey {

	override protected void FuncOnEscKeyDown(){
		PopupManager.CreateYesNo("ゲームを終了しますか？", this.OnPopupEventDelegate, ESEMenuKind.eWINDOW_OPEN);
	}

    public void OnPopupEventDelegate(EAction act)
    {
        switch (act)
        {
            case EAction.ePROGRESS:
                Application.Quit();
                break;
            case EAction.eCANCEL:
                break;
        }
    }
}

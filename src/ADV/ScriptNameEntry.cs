/*
 * Opens the name entry popup and keeps the command running until the popup calls back. In memory
 * mode it ends at once without a popup; otherwise the log and skip buttons are disabled until
 * DecideName turns them back on and ends the command.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptNameEntry : ScriptBase
	{
        public ScriptNameEntry()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            if( QuestManager.EMode.eMEMORY == QuestManager.Mode )
            {
                End();
                return;
            }
            
            // The log and skip buttons are turned off while the player types, so the script cannot
            // move past the popup.
            Manager.LogButton.isEnabled = false;
            Manager.EnableSkipButton = false;

            GameObject go = Instantiate( Resources.Load( "UI/Common/PopupName" )) as GameObject;
            NameEntryWindow wnd = go.GetComponent<NameEntryWindow>();
            if(wnd)
            {
                // DecideName is handed over as the Result callback, so ending the command is up to
                // the window.
                wnd.Init(new NameEntryWindow.Result(DecideName));
            }
        }


        private void DecideName()
        {
            // Turns back on the two buttons that Init disabled, before ending.
            Manager.LogButton.isEnabled = true;
            Manager.EnableSkipButton = true;
            End();
        }
	}
}

/*
 * Shows or hides the manager's recollection object, refreshes the talk window and ends in the same
 * call; a value that does not parse ends the command without changing anything.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptSepia : ScriptBase
	{
        enum EParam : int
        {
            eONOFF = 0, 
        }
        public ScriptSepia()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            int iOnoff = -1;
            if(!int.TryParse(param[(int)EParam.eONOFF], out iOnoff))
            {
                IsEnd = true;
                return;
            }
            // Any positive value turns it on; zero or a negative value turns it off.
            Manager.RecollectionObject.SetActive( 0 < iOnoff );
            Manager.UpdateTalkWindow();

            IsEnd = true;
        }
	}
}

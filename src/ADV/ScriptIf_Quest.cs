/*
 * Checks whether a quest is complete; if so, the script carries on with the next command,
 * otherwise Manager.JumpCommand is called with "else", and the command ends in either case.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptIf_Quest : ScriptBase
	{
        enum EParam : int
        {
            eQUESTID = 0, 
        }

        public ScriptIf_Quest()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            int iQuestid = GetInt(param, (int)EParam.eQUESTID, -1 );

            // The empty branch is the true case: nothing is done, so execution falls through to
            // the commands that follow.
            if( MasterData.Quest.IsComplete( GameStateManager.Quest.Find(iQuestid) ) )
            {
            }
            else
            {
                Manager.JumpCommand("else");
            }
            End();
        }
	}
}

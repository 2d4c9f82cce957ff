/*
 * Adds a favor-point amount to one character through QuestManager and ends in the same call; an ID
 * of zero, a negative ID or a missing ID adds nothing.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptFav : ScriptBase
	{
        enum EParam : int
        {
            eCHARAID = 0, 
            eVALUE,
        }

        public ScriptFav()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            int iCharaID = GetInt(param, (int)EParam.eCHARAID, -1);
            // An empty value parameter gives 0.
            int iVal = GetInt( param, (int)EParam.eVALUE, 0 );

            if( 0 < iCharaID )
            {
                QuestManager.AddFavPoint( iCharaID, iVal );
            }
			
            End();
        }
	}
}

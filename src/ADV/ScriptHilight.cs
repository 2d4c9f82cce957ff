/*
 * Turns on the highlight for any of the first three character slots whose CharaID matches the
 * parameter, then ends in the same call.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptHilight : ScriptBase
	{
        enum EParam : int
        {
            eCHARAID = 0, 
        }

        public int m_iTalkerID;
	
        public ScriptHilight()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            // GetInt falls back to -1 when the ID is missing.
            m_iTalkerID = GetInt(param, (int)EParam.eCHARAID, -1);
            // Empty slots are skipped; characters that do not match keep whatever highlight state
            // they had.
            for(int i = 0; i < 3; i++ )
            {
                Live2DChara chara = Manager.GetCharacterFromIndex(i);
                if( null == chara )
                {
                    continue;
                }
                if(chara.CharaID == m_iTalkerID)
                {
                    chara.SetHighlight(true);
                }
            }
            End();
        }
    }
}

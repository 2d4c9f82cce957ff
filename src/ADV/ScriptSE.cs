/*
 * Plays a sound effect by ID, or stops sound effects when the ID is negative. With a positive wait
 * parameter the command keeps running until the handle returned by PlaySE reads as null; otherwise
 * it ends at once, and a skip ends it before anything is played.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptSE : ScriptBase
	{
        enum EParam : int
        {
            eID = 0,
            eWAIT,
            eSTOP,
        }
        /// <summary>
        /// Object returned by PlaySE; Update treats a null or destroyed handle as the sound having
        /// finished.
        /// </summary>
        GameObject m_goHandle = null;

        public ScriptSE()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            if(skip)
            {
                IsEnd = true;
                return;
            }
            int iSeID = -1;
            int iWait = 0;
            // An ID that does not parse ends the command without playing or stopping anything.
            if(!int.TryParse(param[(int)EParam.eID], out iSeID))
            {
                IsEnd = true;
                return;
            }
            if(!string.IsNullOrEmpty(param[(int)EParam.eWAIT])){
                int.TryParse(param[(int)EParam.eWAIT], out iWait);
            }

            // Zero is a valid ID; only negative values take the stop branch.
            if(0 <= iSeID)
            {
                m_goHandle = Sound_Manager.SE.PlaySE((ESEAdvKind)iSeID, false);
            }
            else
            {
                Sound_Manager.SE.Stop();
            }

            // A wait of zero, or an empty wait parameter, ends the command without watching the
            // handle.
            if( 0 >= iWait )
            {
                IsEnd = true;
            }
        }

        protected override void Update()
        {
            // After the stop branch the handle stays null, so a waited stop ends on the next
            // frame.
            if( null == m_goHandle )
            {
                IsEnd = true;
            }
        }

        public override void Skip()
        {
            End();
        }
	}
}

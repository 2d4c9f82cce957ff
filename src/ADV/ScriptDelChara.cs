/*
 * Removes one character, or every occupied slot among the first three, either by the manager's own
 * fade-out or by sliding each one down to y = -640 with a MoveChara component. Init gathers the
 * IDs, starts the removal and ends at once when skipped; Update ends the command once every fade
 * has stopped or every MoveChara has been destroyed. Skip makes each character that still exists
 * finish its animation before the base skip runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ADV
{
	public class ScriptDelChara : ScriptBase
	{
        enum EParam : int
        {
            eCHARAID = 0, 
            eTIME,
            eTYPE,
        }

        /// <summary>
        /// Chooses how the removal runs: eIO uses the manager's fade, any other value uses the
        /// downward slide; an absent parameter gives 0.
        /// </summary>
        private EInOutType	   				m_eInoutType;
        /// <summary>
        /// IDs gathered by Init; Update and Skip both loop over this same list.
        /// </summary>
        private List<int>					m_viCharacterID = new List<int>(); 
        /// <summary>
        /// One MoveChara per character in slide mode; Update watches these to know when all slides
        /// are done.
        /// </summary>
        private List<MoveChara>				m_vMoveScript = new List<MoveChara>();
		
        public ScriptDelChara()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            if(0 == param.Length)
            {
                End();
                return;
            }
            //キャラIDの取得
            float time = 0.5f;

            // GetInt falls back to -1, so a missing, zero or negative ID means every slot is
            // removed instead of one character.
            int charid = GetInt( param, (int)EParam.eCHARAID, -1 );

            if( 0 < charid )
            {
                m_viCharacterID.Add( charid );
            }
            else
            {
                // Only slots 0 to 2 are scanned, and only those holding a positive CharaID are
                // added; for example, with IDs 3, 0 and 7 in the slots the list becomes {3, 7}.
                for(int i = 0; i < 3; ++i)
                {
                    Live2DChara cha = Manager.GetCharacterFromIndex(i);
                    if( 0 < cha.CharaID)
                    {
                        m_viCharacterID.Add( cha.CharaID );
                    }
                }
            }

            //時間の取得
            if(!string.IsNullOrEmpty(param[(int)EParam.eTIME])){
                float.TryParse(param[(int)EParam.eTIME], out time);
            }
            // A skip turns the removal into an instant one for both modes.
            time = skip? 0.0f: time;

            //演出タイプ
            m_eInoutType = (EInOutType)GetInt(param, (int)EParam.eTYPE, 0 );


            if( EInOutType.eIO == m_eInoutType )
            {
                foreach( int id in m_viCharacterID)
                {
                    Manager.DelCharacter( id, time );
                }
            }
            else
            {
                foreach( int id in m_viCharacterID)
                {
                    Live2DChara chara = Manager.GetCharacter( id );
                    Vector3 posi  = chara.GetPosition();
                    // Only y is changed, so each character drops straight down from its current x.
                    posi.y = -640.0f;

                    // AddMissingComponent reuses a MoveChara that is already on the object, so a
                    // slide still running is restarted toward the new target instead of being
                    // stacked.
                    MoveChara move = chara.gameObject.AddMissingComponent<MoveChara>();
                    move.Init( time, posi, chara, true, iTween.EaseType.linear );
					m_vMoveScript.Add( move );
                }
            }
            if(skip)
            {
                End();
            }
        }


        protected override void Update()
        {
			// Starts true so that an empty ID list ends the command on the first frame; each
			// character still animating ANDs it to false.
			bool isEnd = true;
            if( EInOutType.eIO == m_eInoutType )
            {
                foreach( int id in m_viCharacterID)
                {
                    // A character that can no longer be found counts as finished, so a removal
                    // that has already destroyed it does not stall the command.
                    isEnd &= (null == Manager.GetCharacter( id ) || !Manager.GetCharacter( id ).IsFadeExec());
                }
            }
            else
            {
		        foreach( MoveChara move in m_vMoveScript)
		        {
                    // Unity makes a destroyed component compare equal to null, so each slide
                    // counts as done once its MoveChara has gone.
                    isEnd &= (null == move);
		        }
            }

			if(isEnd){
				End();
			}
        }

        public override void Skip()
        {
            foreach( int id in m_viCharacterID)
            {
                Live2DChara chara = Manager.GetCharacter( id );
                if( null != chara )
                {
                    // SkipAnim is called only on characters that can still be found, because those
                    // already removed give null.
                    chara.SkipAnim();
                }
            }
            base.Skip();
        }
    }
}

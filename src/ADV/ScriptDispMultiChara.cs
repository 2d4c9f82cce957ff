/*
 * Shows a character under one ID while drawing it with a model that can have a different ID, using
 * the same two appearance modes as ScriptDispChara: the manager's fade-in for eIO, or an instant
 * placement at y = -640 followed by a MoveChara slide up to the base position. Init parses
 * everything and starts the appearance; Update ends the command once the fade stops or the
 * MoveChara has been destroyed. The fields are protected so the reverse subclass can act on the
 * same character afterward.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptDispMultiChara : ScriptBase
	{
        protected enum EParam : int
        {
            eCHARAID = 0, 
            /// <summary>
            /// Index 1 is pinned to the model ID, so emotion, position, time, pose and type each
            /// sit one index later than in ScriptDispChara.
            /// </summary>
            eMODELID = 1, 
            eEMO,
            ePOS,
            eTIME,
            ePOSE,
            eTYPE,
        }

        protected int               m_iCharacterID;
        protected MoveChara         m_vMoveScript;
        protected EInOutType	   	m_eInoutType;
		
        public ScriptDispMultiChara()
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
            if(!int.TryParse(param[(int)EParam.eCHARAID], out m_iCharacterID))
            {
                End();
                return;
            }
            //表示テーブルの取得
            int num = 0;
            EEmotion em = EEmotion.eDEFAULT;
            if(int.TryParse(param[(int)EParam.eEMO], out num))
            {
                em = (EEmotion)num;
            }

            EPosition	pos = EPosition.eCENTER;
            if(int.TryParse(param[(int)EParam.ePOS], out num))
            {
                pos = (EPosition)num;
            }

            //時間の取得
            float time = 0.5f;
            if(!string.IsNullOrEmpty(param[(int)EParam.eTIME])){
                float.TryParse(param[(int)EParam.eTIME], out time);
            }
            // A skip shortens both the fade and the slide to zero length.
            time = skip? 0.0f: time;

            //モデルID
            int    modelid = m_iCharacterID;
            if(int.TryParse(param[(int)EParam.eMODELID], out num))
            {
                modelid = num;
            }
            //演出タイプ
            m_eInoutType = (EInOutType)GetInt(param, (int)EParam.eTYPE, 0 );

            //モーション
            EPose pose = EPose.eDEFAULT;
            if(int.TryParse(param[(int)EParam.ePOSE], out num))
            {
                pose = (EPose)num;
            }

            if( EInOutType.eIO == m_eInoutType )
            {
                Manager.SetCharacter( m_iCharacterID, modelid, em, pos, pose, time );
            }
            else
            {
                // A zero fade time puts the character on screen at once so only the slide below is
                // visible.
                Manager.SetCharacter( m_iCharacterID, modelid, em, pos, pose, 0.0f );
                Live2DChara chara = Manager.GetCharacter( m_iCharacterID );
                Vector3 basePosi = chara.GetPosition();
                Vector3 newPosi = basePosi;
                newPosi.y = -640.0f;
                // Only y changes, so the character rises straight up to basePosi.
                chara.SetPosition( newPosi );

                m_vMoveScript = chara.gameObject.AddComponent<MoveChara>();
                // easeOutQuart makes the rise slow down as the character reaches its base
                // position.
                m_vMoveScript.Init( time, basePosi, chara, false, iTween.EaseType.easeOutQuart );
            }

            Live2DChara live2d = Manager.GetCharacter( m_iCharacterID );
            // Resets any reverse left from an earlier command; the reverse subclass sets it back
            // to true after this.
            live2d.SetReverse( false );

            if(skip)
            {
                // Setting IsEnd directly is used here instead of End when skipping.
                IsEnd = true;
            }
        }


        protected override void Update()
        {
            if( EInOutType.eIO == m_eInoutType )
            {
                // A character that cannot be found counts as finished so the command cannot stall.
                if( null == Manager.GetCharacter( m_iCharacterID ) || !Manager.GetCharacter( m_iCharacterID ).IsFadeExec() )
                {
                    End();
                }
            }
            else
            {
                if( null == m_vMoveScript )
                {
			        End();
                }
            }
        }

        public override void Skip()
        {
            Live2DChara chara = Manager.GetCharacter( m_iCharacterID );
            chara.SkipAnim();
            base.Skip();
        }
    }
}

/*
 * Shows one character with an emotion, a screen position and a pose taken from the parameters,
 * either through the manager's fade-in or by placing the character at once at y = -640 and sliding
 * it up to its base position. Init parses the parameters, starts the appearance and clears any
 * earlier reverse flag; Update ends the command when the fade stops or the MoveChara component has
 * been destroyed. Fields are protected so ScriptDispCharaReverse can act on the same character
 * after this Init.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptDispChara : ScriptBase
	{
        protected enum EParam : int
        {
            eCHARAID = 0, 
            eEMO,
            ePOS,
            eTIME,
            ePOSE,
            eTYPE,
        }

        /// <summary>
        /// The character's ID, needed again by Update, Skip and the reverse subclass.
        /// </summary>
        protected int               m_iCharacterID;
        protected MoveChara         m_vMoveScript;
        protected EInOutType	    m_eInoutType;
		
        public ScriptDispChara()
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
            // Unparsable values keep the defaults; num is reused for each field, so only the parse
            // result decides whether it is applied.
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

            //モーション
            EPose pose = EPose.eDEFAULT;
            if(int.TryParse(param[(int)EParam.ePOSE], out num))
            {
                pose = (EPose)num;
            }
            //演出タイプ
            m_eInoutType = (EInOutType)GetInt(param, (int)EParam.eTYPE, 0 );

            if( EInOutType.eIO == m_eInoutType )
            {
                Manager.SetCharacter( m_iCharacterID, em, pos, pose, time );
            }
            else
            {
                // In slide mode the character is placed with no fade, so the slide is the only
                // visible motion.
                Manager.SetCharacter( m_iCharacterID, em, pos, pose, 0.0f );
                Live2DChara chara = Manager.GetCharacter( m_iCharacterID );
                Vector3 basePosi = chara.GetPosition();
                Vector3 newPosi = basePosi;
                newPosi.y = -640.0f;
                // Moves the character below the screen before the slide starts; the untouched copy
                // basePosi becomes the target.
                chara.SetPosition( newPosi );
				
                m_vMoveScript = chara.gameObject.AddComponent<MoveChara>();
                // Passes false as the fourth argument where ScriptDelChara passes true, and eases
                // out so the rise slows as it reaches basePosi.
                m_vMoveScript.Init( time, basePosi, chara, false, iTween.EaseType.easeOutQuart );
            }

            Live2DChara live2d = Manager.GetCharacter( m_iCharacterID );
            // Clears any reverse left from an earlier command, so only the reverse subclass shows
            // a flipped character.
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

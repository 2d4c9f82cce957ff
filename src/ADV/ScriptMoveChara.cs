/*
 * Moves a character to one of the manager's base positions with a linear MoveChara slide. Without
 * a positive wait parameter the command ends at once and the slide runs on its own; with a wait,
 * Update ends the command once the MoveChara component has been destroyed.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptMoveChara : ScriptBase
	{
        enum EParam : int
        {
            eCHARAID = 0, 
            eTIME,
            ePOSITION,
            eWAIT,
            eDELETE,
        }

        private int m_iCharacterID;
        private MoveChara m_vMoveScript;

		public ScriptMoveChara()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            m_iCharacterID = GetInt(param, (int)EParam.eCHARAID, -1);
            float time = GetFloat(param, (int)EParam.eTIME, 0.5f);
            // Position index 0 is used when the parameter is missing; Manager.GetBasePosi turns it
            // into the target coordinates.
            EPosition iPos = (EPosition)GetInt(param, (int)EParam.ePOSITION, 0);
            bool is_wait = GetInt(param, (int)EParam.eWAIT, 0) > 0;
            // Passed straight through as MoveChara's fourth argument, the same slot ScriptDelChara
            // fills with true.
            bool is_delete = GetInt(param, (int)EParam.eDELETE, 0) > 0;
			
            // A skip runs the move with zero length and also ends the command below.
            time = skip? 0.0f: time;

            Live2DChara chara = Manager.GetCharacter( m_iCharacterID );
            m_vMoveScript = chara.gameObject.AddComponent<MoveChara>();
            m_vMoveScript.Init( time, Manager.GetBasePosi(iPos), chara, is_delete, iTween.EaseType.linear );

            if( !is_wait || skip )
            {
                End();
            }
        }

        protected override void Update()
        {
            // A destroyed MoveChara compares equal to null in Unity, so this fires once the slide
            // has removed itself.
            if( null == m_vMoveScript )
            {
                End();
            }
        }
	}
}

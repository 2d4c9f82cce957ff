/*
 * Makes a character's texture jump by attaching a JumpObject with a height value of 30 and the
 * given time. Without a positive wait parameter the command ends at once and the jump plays on its
 * own; with a wait, Update ends the command when the jump stops and removes the component.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptJumpChara : ScriptBase
	{
        enum EParam : int
        {
            eCHARAID = 0, 
            eTIME,
            eWAIT,
        }

        private int m_iCharacterID;
        private	JumpObject m_vMoveScript;

		public ScriptJumpChara()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            m_iCharacterID = GetInt(param, (int)EParam.eCHARAID, -1);
            // GetFloat falls back to 0.5 seconds when the time parameter is missing.
            float time = GetFloat(param, (int)EParam.eTIME, 0.5f);
            bool is_wait = GetInt(param, (int)EParam.eWAIT, 0) > 0;

            // When skipping, no jump is created at all.
            if(!skip)
            {
                time = skip? 0.0f: time;
				
                Live2DChara chara = Manager.GetCharacter( m_iCharacterID );
                m_vMoveScript = chara.gameObject.AddComponent<JumpObject>();
                m_vMoveScript.Init( time, 30.0f, chara.Tex.gameObject );
            }

            // Ends at once unless the wait flag is set; in that case Update ends it.
            if( !is_wait || skip )
            {
                End();
            }
        }

        protected override void Update()
        {
            if( !m_vMoveScript.IsExec )
            {
                // The JumpObject is removed here only when the command waited for it.
                Object.Destroy(m_vMoveScript);
                End();
            }
        }
	}
}

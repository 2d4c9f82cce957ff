/*
 * Swings a character's texture with a SwingObject set up from time, loop count and angle, or stops
 * the swing already on that texture when the time is zero. If skipped, given a negative time or a
 * wait of zero, the command ends at once; otherwise Update ends it when the swing reports it has
 * stopped running. Skip stops the swing this command created before ending.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptSwing : ScriptBase
	{
        enum EParam : int
        {
            eCHARA = 0, 
            eTIME,
            eLOOP,
            eVALUE,
            eWAIT,
        }
        /// <summary>
        /// Zero or less means the command does not wait for the swing.
        /// </summary>
        int         m_iWait;
        GameObject  m_goObject;
        /// <summary>
        /// The swing this command started; it is set only on the non-skip path with a non-zero
        /// time.
        /// </summary>
        SwingObject m_sSwing;

        public ScriptSwing()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            // GetInt falls back to ID 0 when the character parameter is missing.
            int iCharaID = GetInt(param, (int)EParam.eCHARA, 0);
            float time = GetFloat(param, (int)EParam.eTIME, 0.0f);
            float ang = GetFloat(param, (int)EParam.eVALUE, 0.0f);
            int iLoop = GetInt(param, (int)EParam.eLOOP, 0);
            m_iWait = GetInt(param, (int)EParam.eWAIT, 0);

            Live2DChara chara = Manager.GetCharacter( iCharaID );

            if( time != 0.0f )
            {
                // When skipped, nothing is created and the command ends at once.
                if( skip )
                {
                    End();
                }
                else
                {
                    // AddMissingComponent reuses a SwingObject already on the texture, so Init
                    // restarts it with the new values.
                    m_sSwing = chara.Tex.gameObject.AddMissingComponent<SwingObject>();
                    m_sSwing.Init( time, iLoop, ang, chara.Tex.gameObject );

                    // For example, time 1 with wait 1 keeps the command running until IsExec turns
                    // false; time -1 or wait 0 ends it now and the swing keeps going on its own.
                    if( 0.0f > time || 0 >= m_iWait )
                    {
                        End();
                    }
                }
            }
            else
            {
				// Only the texture's own SwingObject is stopped here, unlike the scene-wide stop
				// used by the shake commands.
				SwingObject obj = chara.Tex.GetComponent<SwingObject>();
                if(null != obj)
                {
                    obj.Stop();
                }
                End();
            }
        }

        protected override void Update()
        {
            if( !m_sSwing.IsExec )
            {
                End();
            }
        }

        public override void Skip()
        {
            // On the paths that end in Init no swing is stored, so the null check guards the stop.
            if( null != m_sSwing )
            {
                m_sSwing.Stop();
            }
            End();
        }

        protected override void End()
        {
            // Only forwards to the base End.
            base.End();
        }
    }
}

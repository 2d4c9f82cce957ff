/*
 * Shakes one character's texture, or stops every shake in the scene when the time parameter is
 * zero. Init attaches a ShakeObject with a ±10 range and the given time; if the time is negative
 * or the wait is zero the command ends at once, otherwise Update counts the time down and, when it
 * runs out, stops every ShakeObject in the scene before ending. Skip does the same scene-wide
 * stop.
 */
using UnityEngine;

namespace ADV
{
	///--------------------------------------------------------------------------------
	/// <summary>
	/// シェイクの挙動があると
	/// </summary>
	///--------------------------------------------------------------------------------
	public class ScriptMoveChara_Shake : ScriptBase
	{
		public enum EParam : int
		{
			eCHARA = 0, 
			eTIME,
			eWAIT,
		}
		
		//パラメーターたち
		private int			m_iCharaID = -1;
		/// <summary>
		/// Seconds left to shake; Init sets it and Update counts it down.
		/// </summary>
		private float		m_fTime;
		/// <summary>
		/// Zero or less means the command does not wait for the shake to finish.
		/// </summary>
		private int			m_iWait;
		private Vector3		m_vBasePosi;


		public ScriptMoveChara_Shake()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            if(skip){
                End();
                return;
            }
            
			//振動させるキャラIDの取得
			m_iCharaID = GetInt( param, (int)EParam.eCHARA, -1 );
		    // GetFloat falls back to 0 when the time is missing, which leads to the stop-all
		    // branch.
		    m_fTime = GetFloat( param, (int)EParam.eTIME, 0.0f );
			m_iWait = GetInt( param, (int)EParam.eWAIT, 0 );

			if( m_fTime != 0.0f )
			{
                Live2DChara chara = Manager.GetCharacter(m_iCharaID);
                UITexture texture = chara.Tex;
                // AddMissingComponent reuses a ShakeObject already on the texture instead of
                // adding a second one.
                ShakeObject shake = texture.gameObject.AddMissingComponent<ShakeObject>();

                shake.Init( -10.0f, 10.0f, texture.transform, m_fTime );
                // For example, time 2 with wait 1 keeps the command running for about 2 seconds;
                // time 2 with wait 0, or time -1, ends it now and leaves the shake to run on its
                // own.
                if( 0.0f > m_fTime || 0 >= m_iWait )
                {
		            End();
                }
			}
			else
			{
				// Stops every ShakeObject found in the scene, not only the one on this character,
				// including camera shakes.
				ShakeObject[] shakes = FindObjectsOfType<ShakeObject>();
				for( int i = 0; i < shakes.Length; ++i )
				{
					shakes[i].Stop();
				}
				End();
			}
        }

        protected override void Update()
        {
			// Only reached when Init did not end the command, so the time here is positive.
			m_fTime -= Time.deltaTime;

			if( 0.0f >= m_fTime)
			{
				ShakeObject[] shakes = FindObjectsOfType<ShakeObject>();
				for( int i = 0; i < shakes.Length; ++i )
				{
					shakes[i].Stop();
				}

                End();
			}
        }

		public override void Skip()
		{
			ShakeObject[] shakes = FindObjectsOfType<ShakeObject>();
			for( int i = 0; i < shakes.Length; ++i )
			{
				shakes[i].Stop();
			}

			End();
		}


        /// <summary>
        /// Only forwards to the base End.
        /// </summary>
        protected override void End()
        {
            base.End();
        }
	}
}

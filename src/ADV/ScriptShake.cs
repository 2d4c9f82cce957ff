/*
 * Shakes the background camera and each active character in the first three slots with a ±5 range,
 * or stops every shake in the scene when the time is zero. If the time is negative or the wait is
 * zero the command ends at once and the shakes run by themselves; otherwise Update counts the time
 * down and then stops all ShakeObjects before ending.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptShake : ScriptBase
	{
        enum EParam : int
        {
            eTIME = 0, 
            eWAIT,
        }

        private float m_fTime;
        private int m_iWait;

        public ScriptShake()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            if(skip){
                End();
                return;
            }
            // The time is required; a value that does not parse ends the command without shaking.
            if(!float.TryParse(param[(int)EParam.eTIME], out m_fTime))
            {
                End();
                return;
            }
            // A failed parse writes 0, so an empty wait makes the command end right after starting
            // the shake.
            int.TryParse(param[(int)EParam.eWAIT], out m_iWait);

            if( m_fTime != 0.0f )
            {
				ShakeObject shake = Manager.GetBG().Cam.gameObject.AddMissingComponent<ShakeObject>();
				// AddMissingComponent reuses an existing ShakeObject on the camera, so a new shake
				// replaces the settings of one still running.
				shake.Init( -5.0f, 5.0f, Manager.GetBG().Cam.gameObject.transform, m_fTime );

				for( int ii = 0; ii < 3; ++ii )
				{
					// Skips any character slot that returns no object.
					if( Manager.GetCharacterFromIndex(ii) != null && Manager.GetCharacterFromIndex(ii).IsActive )
					{
	                    // Every character shake gets the same range and time as the camera, so
	                    // they move together.
	                    ShakeObject shake_cha = Manager.GetCharacterFromIndex(ii).Tex.gameObject.AddMissingComponent<ShakeObject>();
	                    shake_cha.Init( -5.0f, 5.0f, Manager.GetCharacterFromIndex(ii).Tex.gameObject.transform, m_fTime );
					}
				}
                // For example, time 1.5 with wait 1 keeps the command running for about 1.5
                // seconds; time -1 or wait 0 ends it here.
                if( 0.0f > m_fTime || 0 >= m_iWait )
                {
                    End();
                }
            }
            else
            {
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
			m_fTime -= Time.deltaTime;

			if( 0.0f >= m_fTime)
			{
				// Stops every ShakeObject in the scene, including shakes started by other
				// commands.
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


        protected override void End()
        {
            // Only forwards to the base End.
            base.End();
        }
	}
}

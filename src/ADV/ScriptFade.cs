/*
 * Starts a full-screen fade in or out with a given time and a color picked from ADVDefine.acCOLOR
 * by index, then ends once FadeController reports the fade has finished.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptFade : ScriptBase
	{
        enum EParam : int
        {
            eTYPE = 0,
            eTIME,
            eCOLOR,
        }

        public ScriptFade()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            // The type is required: int.Parse throws on an empty or non-numeric value, unlike the
            // optional fields below.
            int    type  = int.Parse( param[(int)EParam.eTYPE] );
            float  wait_time = 0.5f;
            // Color index 0 is used when the parameter is empty; a failed parse also writes 0.
            int    color = 0;
			
			if(!string.IsNullOrEmpty(param[(int)EParam.eTIME])){
				float.TryParse(param[(int)EParam.eTIME], out wait_time);
			}
			if(!string.IsNullOrEmpty(param[(int)EParam.eCOLOR])){
				int.TryParse(param[(int)EParam.eCOLOR], out color);
			}
            
			wait_time = skip? 0.0f: wait_time;

            // Any positive type fades in; zero or a negative value fades out.
            if( 0 < type )
            {
                FadeController.FadeIn( wait_time, ADVDefine.acCOLOR[color] );
            }
            else
            {
                FadeController.FadeOut( wait_time, ADVDefine.acCOLOR[color] );
            }
            // A skip runs the fade with zero length and ends at once instead of waiting in Update.
            if(skip)
            {
                End();
            }
        }

        protected override void Update()
        {
            if( !FadeController.IsExec )
            {
                End();
            }
        }
	}
}

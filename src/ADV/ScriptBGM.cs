/*
 * Script command that plays a BGM id, or stops the music for a negative id, using the optional
 * fade seconds. The fade defaults to 0.5 and is 0 when skipping. The command ends within the same
 * call.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptBGM : ScriptBase
	{
		// bgm [id] <フェード秒指定>
		public override void Init(string[] param,bool skip)
		{
			int bgm = -1;
			float time = 0.5f;

			if(!int.TryParse(param[0],out bgm)){
				IsEnd = true;
				return;
			}
			if( !string.IsNullOrEmpty( param[1] ))
			{
				float.TryParse(param[1],out time);
			}
			time = (skip)? 0.0f : time;

			if(0 <= bgm)
			{
				Sound_Manager.BGM.Play( (EBGMKind)bgm, time );
			}
			else{
				Sound_Manager.BGM.Stop( time );
			}

			IsEnd = true;

		}//Init
		
		public override void Skip ()
		{
			End();
		}
	}
}

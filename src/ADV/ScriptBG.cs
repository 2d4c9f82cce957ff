/*
 * Script command that changes the background to an index over a fade time. A bad parameter ends it
 * at once, and skip mode uses time 0. OnBGFadeEnd and Skip both re-apply the background colour and
 * end the command.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptBG : ScriptBase
	{
		public override void Init(string[] param,bool skip)
		{
			int idx = -1;
			float time = 0.5f;
			if(!int.TryParse(param[0],out idx)){
				End();
				return;
			}
			if(!float.TryParse( param[1], out time))
			{
				End();
				return;
			}

			if(skip){
				time = 0.0f;
			}

			Manager.m_sBGManager.Change(idx, time, this);
		}//Init
		
		protected override void Update()
		{}

		public override void Skip ()
		{
			Manager.m_sBGManager.Skip();
			Manager.ModifyBGColor();
			End();
		}

		private void OnBGFadeEnd()
		{
			Manager.ModifyBGColor();
			End();
		}

	}//class
}//namespace

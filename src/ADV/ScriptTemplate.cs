/*
 * A command that does nothing. Init marks it finished at once, and Skip or BlockDisp just call
 * End.
 */
using UnityEngine;

namespace ADV
{	
	//****************************************
	// コマンドスクリプトのテンプレート
	//****************************************
	public class ScriptTemplate : ScriptBase
	{
		public override void Init( string[] param , bool skip )
		{
			IsEnd = true;
		}
		
		protected override void Update()
		{
		}
		
		public override void Skip()
		{
			End();
		}
		
		public override void BlockDisp()
		{
			End();
		}		
	}
}

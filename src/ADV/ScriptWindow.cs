/*
 * Switches the talk window layout by passing the first param as an integer to
 * Manager.ChangeTalkWindow. The command ends at once either way; a non-integer leaves the window
 * unchanged.
 */
using UnityEngine;

namespace ADV
{	
	//****************************************
	// 会話ウィンドウの大きさ変更
	//****************************************
	public class ScriptWindow : ScriptBase
	{
		private enum EParam
		{
			eWND_TYPE ,
		}

		public override void Init( string[] param , bool skip )
		{
			int iType = 0;
			if( int.TryParse( param[ (int)EParam.eWND_TYPE ] , out iType ) )
			{
				Manager.ChangeTalkWindow( iType );
			}					
			IsEnd = true;
		}

		protected override void Update()
		{
		}
	}
}

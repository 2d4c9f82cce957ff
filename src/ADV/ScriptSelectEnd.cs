/*
 * Calls Manager.JumpCommand with "endsel" and ends in the same Init call; ScriptSelect jumps to
 * the "sel_" labels, and this command jumps to "endsel".
 */
using UnityEngine;

namespace ADV
{
	///--------------------------------------------------------------------------------
	/// <summary>
    /// ジャンプ先のコマンドを記載しているところ
	/// </summary>
	///--------------------------------------------------------------------------------
	public class ScriptSelectEnd : ScriptBase
	{
        public ScriptSelectEnd()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            Manager.JumpCommand( "endsel" );
            End();
        }
	}
}

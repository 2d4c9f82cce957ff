/*
 * Calls Manager.JumpCommand with "endif" and ends in the same Init call; the skip flag has no
 * effect.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptEndif : ScriptBase
	{
        public ScriptEndif()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            Manager.JumpCommand("endif");
            End();
        }
	}
}

/*
 * Calls Manager.JumpCommand with "else" on every run, whatever the parameters, and ends in the
 * same call.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptIf_Party : ScriptBase
	{
        public ScriptIf_Party()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            Manager.JumpCommand("else");
            End();
        }
	}
}

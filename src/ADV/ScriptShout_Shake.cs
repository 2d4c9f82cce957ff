/*
 * Runs as ScriptTalk_Shake does but writes into the manager's shout text field instead of the one
 * ScriptTalk_Shake returns.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptShout_Shake : ScriptTalk_Shake
	{
        public ScriptShout_Shake()
			:base()
		{

		}

        protected override UILabel GetTextField()
        {
            return Manager.m_sTextFieldShout;
        }
	}
}

/*
 * Runs as ScriptTalk does but writes into the manager's shout text field instead of the one
 * ScriptTalk returns.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptShout : ScriptTalk
	{
        public ScriptShout()
			:base()
		{

		}

        protected override UILabel GetTextField()
        {
            return Manager.m_sTextFieldShout;
        }
	}
}

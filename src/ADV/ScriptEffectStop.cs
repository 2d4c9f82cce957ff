/*
 * Reads a screen position and has the scene's EffectManager delete the effect placed there, then
 * ends in the same call; a skip ends without deleting anything, and an empty position parameter
 * means position 0.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptEffectStop : ScriptBase
	{
		enum EParam : int
		{
			ePOSITION	= 0,
		}

		private int m_iPosition;

		public ScriptEffectStop()
			:base()
		{
		}

        public override void Init( string[] param, bool skip )
        {
			if(skip)
			{
				End();
				return;
			}
			if(!string.IsNullOrEmpty(param[(int)EParam.ePOSITION])){
				int.TryParse(param[(int)EParam.ePOSITION], out m_iPosition);
			}
			EffectManager manager = FindObjectOfType<EffectManager>();
			manager.Delete((EPosition)m_iPosition);
			End();
        }
	}
}

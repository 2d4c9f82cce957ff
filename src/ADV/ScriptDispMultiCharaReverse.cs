/*
 * Shows a character exactly as ScriptDispMultiChara does and then sets its reverse flag to true,
 * overriding the false that the base Init sets.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptDispMultiCharaReverse : ScriptDispMultiChara
	{
		public ScriptDispMultiCharaReverse()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            base.Init( param, skip );
		
			Live2DChara live2d = Manager.GetCharacter( m_iCharacterID );
			// The lookup can give null when the base Init ended early on a bad ID, so the flag is
			// set only when a character exists.
			if( null != live2d )
			{
				live2d.SetReverse( true );
			}
        }
    }
}

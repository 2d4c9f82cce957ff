/*
 * Shows a character exactly as ScriptDispChara does and then sets its reverse flag to true,
 * overriding the false that the base Init sets.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptDispCharaReverse : ScriptDispChara
	{
		public ScriptDispCharaReverse()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            base.Init( param, skip );
		
			Live2DChara live2d = Manager.GetCharacter( m_iCharacterID );
			// When the base Init ended early, for example on a bad ID, the lookup can give null,
			// so the flag is set only when a character is found.
			if( null != live2d )
			{
				live2d.SetReverse( true );
			}
        }
    }
}

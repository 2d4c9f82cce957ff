/*
 * Waits for the number of seconds given in the first param, counting down by the frame deltaTime;
 * when it reaches zero it marks itself ended and destroys this component. A skip ends it at once.
 * A missing or non-numeric param ends and destroys it immediately.
 */
using UnityEngine;

namespace ADV
{	
	//****************************************
	// waitコマンド
	//****************************************
	public class ScriptWait : ScriptBase
	{
		private float	m_fTime;

		public override void Init( string[] param , bool skip )
		{
			if( skip )
			{
				End ();
			}
			else if( 0 < param.Length && true == float.TryParse( param[ 0 ] , out m_fTime )  )
			{
				IsEnd = false;
			}
			else
			{
				IsEnd = true;
				GameObject.Destroy( this );
			}
		}
		
		protected override void Update()
		{
			m_fTime -= Time.deltaTime;
			
			if( 0.0f >= m_fTime )
			{
				IsEnd = true;
				
				GameObject.Destroy( this );
			}
		}
	}
}

/*
 * Opens or closes the talk window. Param 0 plays the in animation; param 1 plays the out animation
 * and slides the name plate out. In both cases the next marker and both text labels are cleared.
 * The command ends when the window animation finishes, or at once on skip, and after a close it
 * calls Manager.SetTalk(-1). A non-integer param ends it immediately.
 */
using UnityEngine;

namespace ADV
{	
	//****************************************
	// 会話のウィンドウをopenにする
	// closeにする
	//****************************************
	public class ScriptWindowInout : ScriptBase
	{
		protected AnimationController	m_sWindowAnim = null;
		protected bool	m_bIn = false;
		
		private enum EParam
		{
			eINOUT //0…IN,/1…OUT
		}

		public override void Init( string[] param , bool skip )
		{
			int	iInout = 0;
			
			if( int.TryParse( param[ (int)EParam.eINOUT] , out iInout  ) )
			{
				//会話ウィンドウのアニメーションを取得
				m_sWindowAnim = Manager.m_sTalkWindow.GetComponent<AnimationController>();
			
				// Any other integer plays no animation and leaves m_bIn false, so the command
				// still clears the labels and calls SetTalk(-1) when it ends.
				switch( iInout )
				{
					case 0 :
					{
						m_sWindowAnim.PlayInAnimation();
						m_bIn = true;
						break;
					}
						
					case 1 :
					{
						m_bIn = false;
						m_sWindowAnim.PlayOutAnimation();	
						Manager.m_sTalkerName.Out();
						break;					
					}
				}
				
				Manager.m_sNextMarker.gameObject.SetActive( false );
				Manager.m_sTextField.text = string.Empty;
				Manager.m_sTextFieldShout.text = string.Empty;
				
				if( skip )
				{
					// On skip only the name plate animation is finished here before End.
					Manager.m_sTalkerName.AnimEnd();
					if( !m_bIn )
					{
						Manager.SetTalk( -1 );
					}
					End();
				}
				
				
			}
			else
			{
				IsEnd = true;
			}
		}

		protected override void Update()
		{		
			//アニメーションが終了したらコマンド終了
			if( m_sWindowAnim.IsAnimationEnd() )
			{
				if( !m_bIn )
				{
					Manager.SetTalk( -1 );
				}
				End();
			}
		}
	}
}

/*
 * Shows the stage title. When QuestManager reports type 103, it runs the equip title and ends once
 * that reports IsFinish. Otherwise it shows the normal title, waits 3 seconds, and then ends on
 * the next screen tap. BlockDisp clears the remaining wait, so a tap ends the title at once; it
 * has no effect on the equip path.
 */
using UnityEngine;
using ADV;

namespace ADV
{	
	//****************************************
	// タイトル表示コマンド
	//****************************************
	public class ScriptTitle : ScriptBase
	{
		bool m_bEquip;
		
		float m_fWaitTime = 3.0f;
		
		public override void Init( string[] param , bool skip )
		{
			m_bEquip = ( 103 == QuestManager.Info.type );
			
			if( m_bEquip )
			{
				Manager.EquipTitle.Init();	
			}
			else
			{
				Manager.Title.DispStart();			
			}
			
		}
		
		protected override void Update()
		{
			if( m_bEquip )
			{
				if( Manager.EquipTitle.IsFinish )
				{
					End();
				}
			}
			else
			{
				
				m_fWaitTime -= Time.deltaTime;
				
				if( 0.0f >= m_fWaitTime )
				{
					
					// Taps during the 3-second wait are ignored, because this check is reached
					// only after the countdown.
					if( Util.IsTapScreen() )
					{
						Manager.Title.DispEnd();					
						End();
					}
					
				}
				
			}
		}
		
		public override void BlockDisp()
		{
			m_fWaitTime = 0.0f;
		}
	}
		
}

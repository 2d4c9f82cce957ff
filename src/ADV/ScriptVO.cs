/*
 * Plays an ADV voice clip. Init parses the character ID and voice kind and ends at once if either
 * is not an integer. An optional wait value decides whether the command stays alive while the
 * voice plays. When it stays, Update ends the command once the handle from PlayAdvVoice compares
 * equal to null, which is immediate if no handle was returned.
 */
using UnityEngine;

namespace ADV
{
	//****************************************
	// ボイス再生
	//****************************************
	public class ScriptVO: ScriptBase
	{
		private GameObject	m_goHandle = null;
		
		public override void Init( string[] param , bool skip )
		{
			int iCharaID = -1;
			int iVoiceKind = -1;
			int iWait = 0;

			//取得
			if( false == int.TryParse(param[ (int)EParam.eCHARAID ] , out iCharaID ) )
			{
				IsEnd = true;
				return ;
			}

			if( false == int.TryParse(param[ (int)EParam.eKIND ] , out iVoiceKind ) )
			{
				IsEnd = true;
				return ;
			}
			
			// A null or empty wait keeps iWait at 0. A non-numeric value also yields 0, because
			// TryParse writes 0 on failure. In both cases the command ends at once and does not
			// wait for the voice.
			if( false == UnityEngine.Object.ReferenceEquals( param[ (int)EParam.eWAIT ] , null ) && string.Empty != param[ (int)EParam.eWAIT ] )
			{
				int.TryParse(param[ (int)EParam.eWAIT ] , out iWait );
			}


			EVoiceAdvKind eKind = (EVoiceAdvKind)iVoiceKind;

			if( false == skip )
			{
				// The voice plays only when not skipping; on skip nothing plays.
				m_goHandle = Sound_Manager.VO.PlayAdvVoice( eKind , iCharaID ,false ) ;
			}
			else
			{
				IsEnd = true;
			}
			
			if( 0 >= iWait )
			{
				IsEnd = true;
			}
		
		}
		
		protected override void Update()
		{
			if( null == m_goHandle )
			{
				IsEnd = true;
			}
		
		}
		
		public override void Skip()
		{
			
			End();
		}
		
		
		private enum EParam
		{
			eCHARAID ,//!< キャラID
			eKIND ,//!< ボイスの種類
			eWAIT , //!< 他のスクリプトが終わっても鳴らすかを指定。0…スクリプト終わればボイス終わる,1...スクリプト終わってもボイス鳴らす
		}
	}
}

/*
 * Shows a set of choices and waits for the player to pick one. Init packs the non-empty parameters
 * into the selection UI that matches their count, links each entry to a Select callback and turns
 * off the skip and log buttons. A pick calls OnSelect, which logs the choice, starts the out
 * animation and jumps to the matching "sel_" label; Update then ends the command once the
 * animation has finished, and End turns the buttons back on.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptSelect : ScriptBase
	{
        /// <summary>
        /// Number of choices minus one, used as the index of the selection UI, so a 3-choice menu
        /// uses Selection(2).
        /// </summary>
        private int      m_iParamNum;

        private enum EStep
        {
            eWAIT,
            eENDWAIT,
        }
        private EStep m_eStep;


        public ScriptSelect()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            int cnt = 0;

            for( int i = 0; i < param.Length; ++i )
            {
                if(!string.IsNullOrEmpty(param[i]))
                {
                    ++cnt;
                }
            }
            // For example, params "Yes", "" and "No" give cnt 2 and index 1; the second loop then
            // places "Yes" at slot 0 with callback "Select1" and "No" at slot 1 with "Select2", so
            // empty entries leave no gaps.
            m_iParamNum = cnt - 1;
            cnt = 0;
            for( int i = 0; i < param.Length; ++i )
            {
                if(!string.IsNullOrEmpty(param[i]))
                {
                    Manager.Selection(m_iParamNum).SetText( cnt, param[i], this, string.Format("Select{0}", cnt+1 ));
                    ++cnt;
                }
            }
            Manager.Selection(m_iParamNum).In( skip );

            // Skip and log stay off until End, so the player has to make a choice.
            Manager.EnableSkipButton = false;
            Manager.LogButton.isEnabled = false;
        }

        protected override void Update()
        {
            switch( m_eStep )
            {
            // Nothing happens until a choice is made; OnSelect moves the step on.
            case EStep.eWAIT:
                break;

            case EStep.eENDWAIT:
                if( !Manager.Selection(m_iParamNum).IsAnimation() )
                {
                    End();
                }
                break;
            }
        }

        /// <summary>
        /// Select1 to Select3 are the names Init passes to SetText, so buttons reach them by name
        /// and only three choices have a handler.
        /// </summary>
        public void Select1()
        {
            OnSelect( 0 );
        }

        public void Select2()
        {
            OnSelect( 1 );
        }

        public void Select3()
        {
            OnSelect( 2 );
        }

        /// <summary>
        /// The choice index is 0-based while the label is 1-based: choosing slot 1 jumps to
        /// "sel_2".
        /// </summary>
        public void OnSelect( int sel )
        {
            //選択したものをログに挟む
			
            Manager.m_sLog.text += "[ffff00]>> " + Manager.Selection(m_iParamNum).GetText(sel) + "[-]\r\n\r\n";
            Manager.Selection( m_iParamNum ).Out(false);
            Manager.JumpCommand( "sel_" + (1 + sel ).ToString() );
            Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT, false );
            m_eStep = EStep.eENDWAIT;
        }

        /// <summary>
        /// Skip is left empty so a skip cannot pass over the choice.
        /// </summary>
        public override void Skip()
        {
            //今回は実行させない
        }

        protected override void End()
        {
            Manager.LogButton.isEnabled = true;
            Manager.EnableSkipButton = true;
            base.End();
        }
	}

}

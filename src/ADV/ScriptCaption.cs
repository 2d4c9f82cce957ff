/*
 * Shows a caption between two fades: the screen fades out, the manager's caption label is filled
 * and shown, the screen fades back in, the caption stays up for the parsed number of seconds, then
 * the screen fades out again, the label is cleared and hidden, and a last fade in ends the
 * command. Init only stores the text and wait time; Update walks the steps in enum order once per
 * frame, and every step after the first waits for FadeController.IsExec to go false before moving
 * on. BlockDisp cuts the wait short, and Skip hides the label and restores the screen at once.
 */
using UnityEngine;

namespace ADV
{
    public class ScriptCaption : ScriptBase
    {
        enum EParam : int
        {
            eTEXT = 0, 
            eTIME,
        }

		private string m_sContent;
		/// <summary>
		/// Seconds left to show the caption, counted down in eDISP; an empty parameter leaves it at
		/// 0 and a failed parse writes 0, so the caption is then dismissed on the first frame after
		/// it has faded in.
		/// </summary>
		private float m_fWaitTime;

        private enum EStep
        {
            eFADEOUT,
            eBLINGIN,
            eDISP,
            eDISMISS,
            eFADEIN,
        }
        private EStep m_eStep;

        public ScriptCaption()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
			if(!string.IsNullOrEmpty(param[(int)EParam.eTEXT])){
				m_sContent = param[(int)EParam.eTEXT];
			}
			if(!string.IsNullOrEmpty(param[(int)EParam.eTIME])){
				float.TryParse(param[(int)EParam.eTIME], out m_fWaitTime);
			}

            if(skip)
            {
                // A skipped caption ends straight away, so the label is never filled and no fade
                // is started.
                End();
            }
        }

        protected override void Update()
        {
            switch( m_eStep )
            {
            case EStep.eFADEOUT:
                // Starting state is eFADEOUT because an enum field defaults to its first member,
                // so the first Update begins the fade without any setup.
                FadeController.FadeOut(0.5f);
                m_eStep = EStep.eBLINGIN;
                break;

            case EStep.eBLINGIN:
                if(!FadeController.IsExec)
                {
                    Manager.m_sCaptionText.gameObject.SetActive(true);
                    // The text is set while the screen is faded out, so it appears already filled
                    // when the next fade in runs.
                    Manager.m_sCaptionText.text = m_sContent;
                    FadeController.FadeIn(0.5f);
                    m_eStep = EStep.eDISP;
                }
                break;

            case EStep.eDISP:
                if(!FadeController.IsExec)
                {
                    // Countdown starts only after the fade in has finished; for example, a wait of
                    // 2.0 at about 0.0167 seconds per frame runs out after roughly 120 frames.
                    m_fWaitTime -= Time.deltaTime;
                    if( 0.0f >= m_fWaitTime )
                    {
                        FadeController.FadeOut(0.5f);
                        m_eStep = EStep.eDISMISS;
                    }
                }
                break;

            case EStep.eDISMISS:
                if(!FadeController.IsExec)
                {
                    Manager.m_sCaptionText.gameObject.SetActive(false);
                    Manager.m_sCaptionText.text = string.Empty;
                    FadeController.FadeIn(0.5f);
                    
                    m_eStep = EStep.eFADEIN;
                }
                break;

            case EStep.eFADEIN:
                if(!FadeController.IsExec)
                {
                    End();
                }
                break;
            }
        }

        public override void BlockDisp()
        {
            // eDISP, eDISMISS and eFADEIN are the last three members, so this is true from the
            // moment the caption is on screen; in the two later steps the counter is no longer
            // read, so zeroing it changes nothing there.
            if(EStep.eDISP <= m_eStep)
            {
                m_fWaitTime = 0.0f;
            }
        }

        public override void Skip()
        {
            //half-way
            Manager.m_sCaptionText.gameObject.SetActive(false);
            Manager.m_sCaptionText.text = string.Empty;
            // A zero-length fade in brings the screen back at once, since a skip does not wait for
            // the normal 0.5 second fades.
            FadeController.FadeIn(0.0f);
            End();
        }
    }
}

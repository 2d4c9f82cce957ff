/*
 * Flashes the screen by fading out to a chosen color and then back in at the same speed. Init
 * starts the fade out, and Update waits each time for FadeController to finish before starting the
 * fade in and then ending; a skip ends at once with no flash.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptFlash : ScriptBase
	{
        enum EParam : int
        {
            eTIME = 0, 
            eCOLOR,
        }

        /// <summary>
        /// 0.2 seconds applies only when the time parameter is empty; a value that fails to parse
        /// writes 0 instead.
        /// </summary>
        private float	m_fSpeed = 0.2f;
        /// <summary>
        /// Index into ADVDefine.acCOLOR, used for both halves so the flash keeps one color.
        /// </summary>
        private int		m_iColor;
        private enum EStep
        {
            eFADEOUT,
            eFADEIN,
        }
        private EStep   m_eStep;

        public ScriptFlash()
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
            if(!string.IsNullOrEmpty(param[(int)EParam.eTIME])){
                float.TryParse(param[(int)EParam.eTIME], out m_fSpeed);
            }
            if(!string.IsNullOrEmpty(param[(int)EParam.eCOLOR])){
                int.TryParse(param[(int)EParam.eCOLOR], out m_iColor);
            }
            FadeController.FadeOut( m_fSpeed, ADVDefine.acCOLOR[m_iColor] );
        }

        protected override void Update()
        {
            if(!FadeController.IsExec)
            {
                // The state starts at eFADEOUT because that is the enum's first member, which
                // matches the fade already started in Init.
                switch( m_eStep )
                {
                case EStep.eFADEOUT:
                    FadeController.FadeIn( m_fSpeed, ADVDefine.acCOLOR[m_iColor] );
                    m_eStep = EStep.eFADEIN;
                    break;

                case EStep.eFADEIN:
                    End();
                    break;
                }
            }
        }
	}
}

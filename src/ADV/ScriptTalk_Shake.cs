/*
 * Same dialogue command as ScriptTalk, but it shakes the talk window's parent while the text
 * types. Init records the parent's local position and sets up a ShakeObject on it with a ±5 range
 * and a 0.2 time. Unlike the base Update, this one keeps running while the log is open. In eWAIT
 * it puts the parent back to the recorded position on every frame.
 */
using UnityEngine;

namespace ADV
{
    //****************************************
    // 会話
    //****************************************
    public class ScriptTalk_Shake : ScriptTalk
    {
        private const float cfFLUC_RANGE = 5.0f;
        private Vector3 m_vBasePosi;
        protected float m_fFlucMin = -cfFLUC_RANGE;
        protected float m_fFlucMax = cfFLUC_RANGE;
        private float m_fTime = 0.2f;


        public override void Init(string[] param, bool skip)
        {
            base.Init(param, skip);

            if (!skip)
            {
                m_vBasePosi = Manager.m_sTalkWindow.transform.parent.transform.localPosition;

                // AddMissingComponent reuses a ShakeObject that is already on the parent, so
                // repeated shake commands do not stack components.
                ShakeObject shake = NGUITools.AddMissingComponent<ShakeObject>(Manager.m_sTalkWindow.transform.parent.gameObject);
                shake.Init(m_fFlucMin, m_fFlucMax, shake.gameObject.transform, m_fTime);
            }

        }


        protected override void Update()
        {

            switch (m_eState)
            {
                case EState.eWAIT:
                    Manager.m_sTalkWindow.transform.parent.transform.localPosition = m_vBasePosi;
                    break;
                case EState.eBLINGIN: UdpateWindow(); break;
                case EState.ePROGRESS: UpdateText(); break;
            }
        }
    }
}

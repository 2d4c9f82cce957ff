/*
 * Loads an effect prefab whose name comes from an ADVDefine table entry, creates it and hands it
 * to the scene's EffectManager at a screen position. With a positive wait value the command stays
 * running until the first ParticleSystem found in the object reports it has stopped, and End then
 * destroys the object; with no wait it ends at once and the object stays under EffectManager's
 * control.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptEffect : ScriptBase
	{
		enum EParam : int
		{
			eEFF_ID	= 0,
			ePOSITION,
			eWAIT,
		}

		private int m_iEffectID;
		private int m_iPosition;
		/// <summary>
		/// Any value above zero makes the command wait for the particles; it also decides whether
		/// End destroys the effect.
		/// </summary>
		private int m_iWAIT;

		private ParticleSystem m_sEffectObject;
		private GameObject m_goEffectObject;

		public ScriptEffect()
			:base()
		{
		}

        public override void Init( string[] param, bool skip )
        {
			// A skipped effect is never created.
			if(skip)
			{
				End();
				return;
			}
			if(!string.IsNullOrEmpty(param[(int)EParam.eEFF_ID])){
				int.TryParse(param[(int)EParam.eEFF_ID], out m_iEffectID);
			} else {
				// With no effect ID the command ends at once without spawning anything.
				End();
				return;
			}

			if(!string.IsNullOrEmpty(param[(int)EParam.ePOSITION])){
				int.TryParse(param[(int)EParam.ePOSITION], out m_iPosition);
			}

			if(!string.IsNullOrEmpty(param[(int)EParam.eWAIT])){
				int.TryParse(param[(int)EParam.eWAIT], out m_iWAIT);
			}


			//欲しいイフェクトの番号を指定
			Object obj = Resources.Load(string.Format("adv/effect/fx_adv_{0}",ADVDefine.aiEFFETC_TBLE[m_iEffectID].ToString("D2")));
			
			//エフェクトの座標を取得しておく
			Vector3 view_pos = ((GameObject)obj).transform.localPosition;
			//エフェクトのゲームオブジェクトを生成
			m_goEffectObject = Instantiate( obj ) as GameObject;
			//後で消すためにコンポーネントを取得しておく
			//2DのパーティクルはParticleSystemをゲームオブジェクトに直接貼るな仕様
			m_sEffectObject = m_goEffectObject.GetComponentInChildren<ParticleSystem>();
			EffectManager manager = FindObjectOfType<EffectManager>();
			manager.Set(m_goEffectObject, (EPosition)m_iPosition, view_pos );

			if(0 >= m_iWAIT)
			{
				End();
			}
        }

        public override void Skip()
        {
			End();
        }

        protected override void End()
        {
			// Without a wait the effect is left to EffectManager, so only waited effects are
			// destroyed here.
			if(0 < m_iWAIT && null != m_sEffectObject)
			{
				Object.Destroy(m_goEffectObject);
				m_sEffectObject = null;
				m_goEffectObject = null;
			}

            base.End();
        }

        protected override void Update()
        {
			// Ends the command when the particle system has finished playing.
			if(m_sEffectObject.isStopped){
				End();
			}
        }
	}
}

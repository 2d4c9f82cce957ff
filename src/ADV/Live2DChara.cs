/*
 * Wraps one Live2D character model that its own camera renders into a UITexture, and controls its
 * visibility, fades, tint and highlight. SetModel makes a model current under this object, and
 * most other calls forward to that model. When a fade ends below full alpha, the camera, texture
 * and model are hidden and the model reference is dropped. The next short-overload SetEmotion then
 * starts without fade-in.
 */
using UnityEngine;

namespace ADV
{
	public class Live2DChara : MonoBehaviour 
	{
		//Live2D描画カメラ
		public Camera m_sRenderCamera;
		//テクスチャ
		public UITexture m_sRenderTexture;

		//Modelへの参照
		protected Live2DCharaModel m_sModel;

		//View/Pos
		protected bool m_bFade = false;
		/// <summary>
		/// Set when a fade-out finishes; the two-argument SetEmotion passes it once as the reset
		/// flag and then clears it.
		/// </summary>
		protected bool m_bResetAtnim = false;

		public bool IsActive
		{ 
			get
			{ 
				return ( null != m_sModel && m_sModel.gameObject.activeSelf ); 
			}
		}
		public int CharaID
		{
			get
			{
				return ( null != m_sModel )? m_sModel.CharaID : -1;
			}
		}

		//いんふぉめ～しょん通知
		public void SetTalk( bool sw )
		{
			if( null == m_sModel )
			{
				return;
			}
			m_sModel.SetTalk( sw );
		}

		//こんでぃしょん通知
		public void SetEmotion(EEmotion emotion, bool force, bool reset)
		{
			m_sModel.SetEmotion(emotion, force, reset);
		}
		public void SetEmotion(EEmotion emotion, bool force=false)
		{
			m_sModel.SetEmotion(emotion,force, m_bResetAtnim);
			m_bResetAtnim = false;
		}

		public void SetPosition(Vector3 pos)
		{
			m_sRenderTexture.transform.localPosition = pos;
		}
		public Vector3 GetPosition()
		{
			return m_sRenderTexture.transform.localPosition;
		}

		public UITexture Tex
		{
			get { return m_sRenderTexture;  }
		}
		public void SetReverse( bool enable )
		{
			m_sModel.SetReverse( enable );
		}

		//-----------
		public void ReleaseModel()
		{
			if( null != m_sModel )
			{
				Destroy( m_sModel.gameObject );
				m_sModel = null;
			}
		}

		public void SetModel(Live2DCharaModel model)
		{
			Vector3 pos = model.transform.localPosition;
			SetModel( model, pos );
		}
		/// <summary>
		/// The previous model is only deactivated, not destroyed; the one-argument overload keeps
		/// the new model's own local position, now applied under this parent.
		/// </summary>
		public void SetModel(Live2DCharaModel model, Vector3 pos)
		{
			if(null != m_sModel)
			{
				m_sModel.gameObject.SetActive(false);
			}

			m_sModel = model;
			m_sModel.transform.parent = transform;
			m_sModel.transform.localPosition = pos;
			m_sModel.gameObject.SetActive(true);
			m_sModel.UpdateMotion = true;
		}

		//-------------
		public void SetUpdateMotion(bool update)
		{
			m_sModel.UpdateMotion = update;
		}

		public bool IsUpdateMotion()
		{
			return m_sModel.UpdateMotion;
		}

		//-----------
		public void Fade(float target, float time)
		{
			//状態更新。
			//モデルが破棄されていたらアクティブに戻す。
			SetDraw( true );
			UITexture tex = m_sRenderTexture.gameObject.GetComponent<UITexture>();

			//フェード終了状態なら、実行しない。
			if( target == tex.alpha )
			{
				return;
			}

			if(0.0f < time)
			{
				m_bFade = true;

				// The TweenAlpha on the texture is reused when present and restarted from the
				// current alpha.
				TweenAlpha fade = NGUITools.AddMissingComponent<TweenAlpha>(m_sRenderTexture.gameObject);
				fade.from = m_sRenderTexture.alpha;
				fade.to = target;
				fade.duration = time;
				fade.ResetToBeginning();
				fade.PlayForward();
				fade.AddOnFinished(new EventDelegate(this, "OnFadeFinish"));
			}
			else
			{
				m_sRenderTexture.alpha = target;
				OnFadeFinish();
			}
		}
		//-----------
		public void SetColor(Color col)
		{
			m_sModel.BaseColor = col;
		}

		//すべてのアニメーションが完了時
		private void OnFadeFinish()
		{
			//非表示への完了時は、関連するものを非表示化し、モデルを解放する。
			//非表示の際は、このスクリプト以外のオブジェクトを破棄

			if( 1.0f > m_sRenderTexture.alpha )
			{
				// Every MonoBehaviour on the texture except the UITexture is destroyed, the
				// TweenAlpha included, so IsFadeExec then reports false.
				MonoBehaviour[] scripts = Tex.GetComponents<MonoBehaviour>();

				for (int i = 0; i < scripts.Length; i++)
				{
					if( typeof( UITexture ) != scripts[i].GetType() )
					{
						Destroy( scripts[i] );
						Debug.Log("テクスチャに付けられたスクリプトを削除 : " + scripts[i].GetType().ToString());
					}
				}

				// Hiding runs before the reference is cleared so that the model object is
				// deactivated too; the model itself is not destroyed here.
				SetDraw( false );
				m_bResetAtnim = true;
				//モデルを解放
				m_sModel = null;
			}
			m_bFade = false;
		}
		
		//描画状態切り替え
		//テクスチャ、モデル、Live2Dカメラをenableする
		private void SetDraw(bool enable)
		{
			SetHighlight(true);
			m_sRenderCamera.gameObject.SetActive(enable);
			m_sRenderTexture.gameObject.SetActive(enable);
			// Skipped when no model is set.
			if( null != m_sModel )
			{
				m_sModel.gameObject.SetActive(enable);
			}

		}

		//フェード終了待ちする際に、フェードが終わっているかを返す。
		public bool IsFadeExec()
		{
			TweenAlpha tw = m_sRenderTexture.gameObject.GetComponent<TweenAlpha>();
			return ( null != tw && tw.enabled );
		}

		public void SkipAnim()
		{

		}

		public void SetColor(Color col, ETimeZone timezone = ETimeZone.eDAYTIME)
		{
			// Only night swaps to the extra colour textures with a white base colour; any other
			// time zone restores the normal textures tinted with col.
			bool ex = (ETimeZone.eNIGHT==timezone) ? true : false;
			this.m_sModel.ChangeTexture( ex );
			if( ex )
			{
				this.m_sModel.BaseColor = Color.white;
			}
			else
			{
				this.m_sModel.BaseColor = col;
			}
		}

		//しゃべってるキャラを目立たせる。
		public void SetHighlight( bool enable )
		{
			if( null == m_sModel){ return; }

			// The highlighted character is drawn untinted at depth 1 and the others grey at depth
			// 0, so the speaker sorts in front.
			if( enable )
			{
				m_sRenderTexture.color = Color.white;
				m_sRenderTexture.depth = 1;
			}
			else
			{
				m_sRenderTexture.color = Color.gray;
				m_sRenderTexture.depth = 0;
			}
		}

		//ログ操作を受け取る
		private void SwitchDispLog(bool sw)
		{
			if( null != m_sModel )
			{
				m_sModel.UpdateMotion = !sw;
			}
		}
	}//class
}//namespace

/*
 * One background panel that fades in or out by tweening its UIPanel alpha. It carries the tint
 * colour and time zone that BGManager hands to characters. Disp fades in and calls the caller's
 * method, after which DispFinish removes the tween. Delete fades out and destroys the panel in
 * Finish. Skip ends either fade at once, and a fade of zero or less applies the result
 * immediately.
 */
using UnityEngine;

namespace ADV{
	/// <summary>
	/// Bg panel.
	/// </summary>
	public class BGPanel : MonoBehaviour {
		//****************************
		// フィールド
		//****************************
		public		ETimeZone	m_eTimeZone = ETimeZone.eDAYTIME;							// 時間帯
		public		Color		m_sColor = Color.white;										// このパネルまでのパーティクルのカラー
		private		bool		m_bDisp;													// 表示中フラグ

		/// <summary>
		/// 効果をかけるカラーを取得
		/// </summary>
		/// <value>The color of the effect.</value>
		public Color EffectColor{
			get{ return m_sColor;}
		}

		/// <summary>
		/// 時間帯を取得
		/// </summary>
		/// <value>The time zone.</value>
		public ETimeZone TimeZone{
			get{ return m_eTimeZone;}
		}

		/// <summary>
		/// 削除
		/// </summary>
		public void Delete( float fade ){
			m_bDisp = false;
			if ( 0f < fade ){
				TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
				// Clearing drops the fade-in callbacks, so the caller is not notified by a fade-in
				// that this fade-out has replaced.
				ta.onFinished.Clear();
				ta.to = 0f;
				ta.from = 1f;
				ta.duration = fade;
				ta.PlayForward();
				ta.AddOnFinished( new EventDelegate( this, "Finish" ) );
				ta.enabled = true;
			} else {
				Destroy( gameObject );
			}
		}
		
		/// <summary>
		/// 表示
		/// </summary>
		public void Disp( int id, float fade, MonoBehaviour del, string method ){
			m_bDisp = true;
			if ( 0f < fade ){
				TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
				ta.onFinished.Clear();
				ta.to = 1f;
				ta.from = 0f;
				ta.duration = fade;
				ta.PlayForward();
				ta.AddOnFinished( new EventDelegate( del, method ) );
				// Registered after the caller's callback, so the tween is removed only after the
				// caller has been told.
				ta.AddOnFinished( new EventDelegate( this, "DispFinish" ) );
				ta.enabled = true;
			} else {
				// もうフェードはない
				UIPanel p = gameObject.GetComponent<UIPanel>();
				p.alpha = 1f;
				del.SendMessage(method);
			}
		}

		/// <summary>
		/// フェードスキップ
		/// </summary>
		public void Skip()
		{
			TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
			ta.enabled = false;
			UIPanel p = gameObject.GetComponent<UIPanel>();
			// A panel that was being shown ends fully opaque; a panel that was being deleted is
			// destroyed.
			p.alpha = ( m_bDisp )? 1f: 0f;
			if ( false == m_bDisp ){
				Destroy( gameObject );
			}
		}

		/// <summary>
		/// 表示終了時
		/// </summary>
		public void DispFinish(){
			TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
			Destroy( ta );
		}

		/// <summary>
		/// 非表示終了時
		/// </summary>
		public void Finish(){
			Destroy( gameObject );
		}
	}
}

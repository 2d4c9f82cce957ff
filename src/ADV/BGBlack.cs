/*
 * Shows and hides a full-screen black texture by tweening its alpha; BGManager uses it when given
 * a negative background ID. Disp activates the object, fades it in and then notifies the caller
 * through del and method. Delete fades it out and deactivates it in Finish. Skip snaps either fade
 * to its end, and a fade of zero or less applies the result at once.
 */
using UnityEngine;

namespace ADV{
	/// <summary>
	/// Bg black.
	/// </summary>
	public class BGBlack : MonoBehaviour {
		//********************
		// フィールド
		//********************
		private	bool	m_bDisp;

		/// <summary>
		/// 削除
		/// </summary>
		public void Delete( float fade ){
			m_bDisp = false;
			if ( 0f < fade ){
				TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
				// Clears earlier callbacks so that no stale callback fires at the end of this
				// fade. ResetToBeginning restarts the tween from the from value.
				ta.onFinished.Clear();
				ta.to = 0f;
				ta.from = 1f;
				ta.duration = fade;
				ta.ResetToBeginning();
				ta.PlayForward();
				ta.AddOnFinished( new EventDelegate( this, "Finish" ) );
				ta.enabled = true;
			} else {
				gameObject.SetActive( false );
			}
		}
		
		/// <summary>
		/// 表示
		/// </summary>
		public void Disp( float fade, MonoBehaviour del, string method ){
			gameObject.SetActive(true);
			m_bDisp = true;
			if ( 0f < fade ){
				TweenAlpha ta = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
				// Clearing here drops a pending Finish from an earlier Delete, which would
				// otherwise deactivate the object after it is shown.
				ta.onFinished.Clear();
				ta.to = 1f;
				ta.from = 0f;
				ta.duration = fade;
				ta.ResetToBeginning();
				ta.PlayForward();
				ta.AddOnFinished( new EventDelegate( del, method ) );
				ta.enabled = true;
			} else {
				// もうフェードはない
				UITexture p = gameObject.GetComponent<UITexture>();
				p.alpha = 1f;
				// With no fade, the callback runs at once, inside this call.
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
			UITexture p = gameObject.GetComponent<UITexture>();
			// Snaps alpha to the target of the last Disp or Delete.
			p.alpha = ( m_bDisp )? 1f: 0f;
			if ( false == m_bDisp ){
				gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// 表示終了時
		/// </summary>
		public void DispFinish(){
			TweenAlpha ant = NGUITools.AddMissingComponent<TweenAlpha>( gameObject );
			Destroy( ant );
		}

		/// <summary>
		/// 非表示終了時
		/// </summary>
		public void Finish(){
			gameObject.SetActive( false );
		}
	}
}

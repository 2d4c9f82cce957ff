/*
 * Switches the ADV background between prefab panels and the black overlay, and tells a waiting
 * caller when the switch ends. Change fades out every current BGPanel child and instantiates the
 * new panel as a child. The new panel's fade-in calls OnFinishFade, which sends OnBGFadeEnd to the
 * caller that was given to Change. The current panel supplies the colour and time zone used to
 * tint characters; with no panel, the defaults are white and daytime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ADV{
	/// <summary>
	/// 背景管理クラス
	/// </summary>
	public class BGManager : MonoBehaviour {
		//********************
		// フィールド
		//********************
		public  BGBlack				m_sBlack;													// 真っ暗
		public	Camera				m_sCamera;													// カメラ
		private MonoBehaviour		m_sDelegateObject;											// フェード終了コールバック
		private bool				m_bExec = false;											// 実行中
		private	int					m_iID = -1;													// 表示しているID
		private	BGPanel				m_sCurrent;													// 今表示しているパネル
		private Dictionary<int, Texture2D>		m_vTextureList = new Dictionary<int, Texture2D>();	// テクスチャリスト
		
		/// <summary>
		/// カメラを取得する
		/// </summary>
		public Camera Cam{
			get{ return m_sCamera;}
		}

		/// <summary>
		/// 時間帯を取得
		/// </summary>
		/// <value>The time zone.</value>
		public ETimeZone TimeZone{
			get{ if (null != m_sCurrent ) return m_sCurrent.TimeZone; return ETimeZone.eDAYTIME;}
		}

		/// <summary>
		/// 現在のカラーを取得
		/// </summary>
		/// <value>The color of the current.</value>
		public Color CurrentColor{
			get{ if ( null != m_sCurrent ) return m_sCurrent.EffectColor; return Color.white;}
		}

		/// <summary>
		/// 現在有効になっているID
		/// </summary>
		/// <value>The current I.</value>
		public int CurrentID{
			get{ return m_iID;}
		}

		/// <summary>
		/// 背景を入れ替える
		/// </summary>
		/// <param name="id">背景ID</param>
		/// <param name="fade">切替え時のフェード入れ替え       </param>
		/// <param name="del">Delegate.</param>
		public void Change( int id, float fade = 0.5f, MonoBehaviour del = null ){
			// Only the latest del is kept, so an earlier caller that is still waiting gets no
			// OnBGFadeEnd.
			m_bExec = true;																	// 実行中
			m_sDelegateObject = del;
			if ( 0 <= id ){
				// Asking for the background already shown reloads nothing; the caller is still
				// notified 0.1 seconds later.
				if ( m_iID != id ){
					// Collected before the new panel is added, so only the old panels fade out.
					BGPanel[] panels = gameObject.GetComponentsInChildren<BGPanel>();
					for ( int i = 0; i < panels.Length; ++ i ){
						panels[ i ].Delete( fade );
					}
					m_sBlack.Delete( fade );
					m_iID = id;
					// IDs are padded to four digits, so 7 loads adv/bg/adv_bg_0007. Without a
					// bundle, the same path is tried in Resources, and an unknown ID falls back to
					// background 0000.
					UnityEngine.Object[] objs =  AssetBundleManager.Get("adv/bg/adv_bg_" + id.ToString("D4")) ;
					UnityEngine.Object obj = null;
					if ( objs != null )
					{
						obj = objs[ 0 ];
						if ( null == obj ){
							Debug.LogWarning( "背景ID未登録 " + id );
							obj = Resources.Load( "AssetBundle/adv/bg/adv_bg_" + (0).ToString("D4") );
						}
					}else{
						obj = Resources.Load( "AssetBundle/adv/bg/adv_bg_" + (id).ToString("D4") );
						if ( null == obj ){
							Debug.LogWarning( "背景ID未登録 " + id );
							obj = Resources.Load( "AssetBundle/adv/bg/adv_bg_" + (0).ToString("D4") );
						}
					}
					GameObject inst = Instantiate( obj ) as GameObject;
					inst.transform.parent = gameObject.transform;
					inst.transform.localScale = Vector3.one;
					inst.transform.localPosition = Vector3.zero;
					BGPanel bg = NGUITools.AddMissingComponent<BGPanel>( inst ) as BGPanel;
					bg.Disp( id, fade, this, "OnFinishFade" );
					m_sCurrent = bg;
				} else {
					Invoke("OnFinishFade",0.1f);
				}
			} else {
				// A negative ID shows the black overlay instead. CurrentID becomes -1, and
				// TimeZone and CurrentColor return their defaults.
				BGPanel[] panels = gameObject.GetComponentsInChildren<BGPanel>();
				for ( int i = 0; i < panels.Length; ++ i ){
					panels[ i ].Delete( fade );
				}
				m_sBlack.Disp( fade, this, "OnFinishFade" );
				m_iID = -1;
				m_sCurrent = null;
			}
		}

		/// <summary>
		/// 変更完了時
		/// </summary>
		private void OnFinishFade(){
			m_bExec = false;		// 実行終わり
			// 待ってるかもしれないデリゲートがあると送っておく
			if ( null != m_sDelegateObject ){
				m_sDelegateObject.SendMessage( "OnBGFadeEnd" );
				m_sDelegateObject = null;
			}
		}

		/// <summary>
		/// 背景のスキップ
		/// </summary>
		public void Skip(){
			// Only BGPanel children are snapped; OnFinishFade is not called here.
			m_bExec = false;
			BGPanel[] panels = gameObject.GetComponentsInChildren<BGPanel>();
			for ( int i = 0; i < panels.Length; ++ i ){
				panels[ i ].Skip();						// スキップ
			}
		}
	}
}

/*
 * Loads a Live2D model and its textures from assets. On each render pass it positions the model
 * from this object's transform, advances facial motion and lip sync, and draws it. Facial motions
 * are indexed by emotion. When a motion ends, the default emotion replays or sometimes switches to
 * its variant, and any other emotion falls back to the default. In the editor the model is only
 * updated and drawn.
 */
using UnityEngine;
using live2d;

namespace ADV
{
	[ExecuteInEditMode]
	public class Live2DCharaModel : MonoBehaviour 
	{
		//Model
		public TextAsset m_sMocFile;
		
		//Textures
		public Texture2D[] m_asTextureFiles;

		//はいらいと
		public Texture2D[] m_asExColorTextureFiles;

		//喋り表情
		public TextAsset[] m_asFaceMotionFiles;
		private Live2DMotion m_sLive2DFaceMotion;
		private MotionQueueManager m_sLive2DFaceManager;

		//Basic
		[SerializeField]
		public Vector3 m_vHangingOffset = 
			new Vector3(0f, 0.66f, 0f);
		private Color m_sColor = Color.white;

		private bool m_bUpdate = true;

		private Vector3 m_vBasePosi;
		private bool m_bReverse = false;

		//Live2DModelUnityのリソース
		private Live2DModelUnity m_sLive2DModel;
		//キャンバスの座標系
		private Matrix4x4 m_sLive2DCanvasPos;

		public int m_iCharacterID;
		private EEmotion m_eEmotion;
		private bool m_bTalk;
		private float m_fVoiceVolume;
		private bool m_bExColor;

		public int CharaID
		{
			get{return m_iCharacterID;}
		}
		public EEmotion EmotionID
		{
			get{return m_eEmotion;}
		}
		public bool Talk
		{
			get{ return m_bTalk; }
		}

		public bool UpdateMotion
		{
			get{ return m_bUpdate; }
			set{ m_bUpdate = value; }
		}
		/// <summary>
		/// Setting the colour tints as many texture slots as the normal texture array holds, even
		/// while the extra textures are loaded.
		/// </summary>
		public Color BaseColor
		{
			get
			{
				return m_sColor;
			}
			set
			{
				m_sColor = value;
				for (int i = 0; i < m_asTextureFiles.Length; i++)
				{
					m_sLive2DModel.setTextureColor(i, value.r, value.g, value.b);
				}
			}
		}
		/// <summary>
		/// Releases the slots of the set being replaced and loads the other set; the extra set is
		/// used only when requested and non-empty.
		/// </summary>
		public void ChangeTexture(bool ex)
		{
			m_bExColor = ex;
			if( ex && null != m_asExColorTextureFiles && 0 < m_asExColorTextureFiles.Length )
			{
				//専用テクスチャが設定されていたら、専用テクスチャに切り替える。
				//全部のテクスチャが必須。
				for (int i = 0; i < m_asTextureFiles.Length; i++)
				{
					m_sLive2DModel.releaseModelTextureNo(i);
				}
				for (int i = 0; i < m_asExColorTextureFiles.Length; i++)
				{
					m_sLive2DModel.setTexture(i, m_asExColorTextureFiles[i]);
				}
			}
			else
			{
				//基本カラーに戻す。
				for (int i = 0; i < m_asExColorTextureFiles.Length; i++)
				{
					m_sLive2DModel.releaseModelTextureNo(i);
				}
				for (int i = 0; i < m_asTextureFiles.Length; i++)
				{
					m_sLive2DModel.setTexture(i, m_asTextureFiles[i]);
				}
			}
		}


		//モデルとテキスチャの解放
		void OnDestroy()
		{
			if(null != m_sLive2DModel)
			{
				Debug.Log("Live2D解放 -> " + m_iCharacterID);
				for (int i = 0; i < m_asTextureFiles.Length; i++)
				{
					m_sLive2DModel.releaseModelTextureNo(i);
				}
				m_sLive2DModel.releaseModel();
			}
		}
		
		void Awake()
		{
			//キャラクターのモーションを更新できるようにする
			Live2D.init();
			
			//ブリンクのマネージャ
			m_sLive2DFaceManager = new MotionQueueManager();

			//ベースポジションを保存。
			m_vBasePosi = transform.localPosition;

			//仮の初期化
			Init( m_iCharacterID );
		}
		
		public void Init(int chID, EEmotion emo=EEmotion.eDEFAULT, EPose pose=EPose.eDEFAULT, bool exColor=false)
		{
			// モデルの読み込み
			m_iCharacterID = chID;
			m_sLive2DModel = Live2DModelUnity.loadModel( m_sMocFile.bytes );
			ChangeTexture( exColor );

			// 指定されたキャンバスの座標を真直ぐにさせて、座標変換のマトリックスを生成
			float modelWidth = m_sLive2DModel.getCanvasWidth();
			// Maps canvas units onto a square whose side is the canvas width, with y growing
			// downward because Ortho's bottom is the width and its top is 0.
			m_sLive2DCanvasPos = Matrix4x4.Ortho(
				0, modelWidth, modelWidth, 0, -50.0f, 50.0f) ;

			SetEmotion(emo,true,true);
		}

		//
		void OnRenderObject()
		{
			if(null == m_sLive2DModel){ return; }

			//親オブジェクトの行列を使って、位置を更新する
			m_sLive2DModel.setMatrix( transform.localToWorldMatrix * m_sLive2DCanvasPos ) ;

			// Outside play mode the model is updated and drawn without motion, blinking or lip
			// sync.
			if(!Application.isPlaying)
			{
				m_sLive2DModel.update() ;
				m_sLive2DModel.draw() ;
				return;
			}

			// モーション/トーキングが有効なら、更新をかける。

			if( m_bUpdate )
			{
				// フェイシャル
				m_sLive2DFaceManager.updateParam( m_sLive2DModel ) ;
				//ブリンク。
				if(m_sLive2DFaceManager.isFinished())
				{
					//ジェラりは継続ブリンクタイプ
					switch(m_eEmotion)
					{
					case EEmotion.eDEFAULT:
					{
						//ジェラりの際は、頻度を下げる。
						int roll = UnityEngine.Random.Range(0,5);
						// Range(0,5) yields 0 to 4, so about one finished cycle in five switches
						// to eDEFAULT2; otherwise the same motion replays.
						if( 0 == roll)
						{
							SetEmotion( EEmotion.eDEFAULT2 );
						}
						else
						{
							m_sLive2DFaceManager.startMotion(m_sLive2DFaceMotion, false);	
						}
					}
						break;
					// Any emotion other than eDEFAULT is forced back to eDEFAULT once its motion
					// ends, without resetting the fade-in.
					default:
					case EEmotion.eDEFAULT2:
						//通常は、戻ったら基本ブリンクタイプ
						SetEmotion( EEmotion.eDEFAULT,true,false );
						break;
					}
				}		
				UpdateLipSync() ;

				//更新
				m_sLive2DModel.update() ;
			}

			m_sLive2DModel.draw() ;
		}

		//---
		//絵柄の登録
		public void SetEmotion(EEmotion emo, bool force=false, bool fadeReset=false)
		{
			// The same emotion reloads nothing unless forced. An id beyond the motion array, or a
			// null entry, keeps the current motion but still records the new emotion.
			if(m_eEmotion != emo || force )
			{
				//ジェラり、基本、恥じらい
				int emoID = (int)emo;
				if( emoID<m_asFaceMotionFiles.Length)
				{
					//モーション切り替え。
					if( null != m_asFaceMotionFiles[emoID] )
					{
						m_sLive2DFaceMotion = Live2DMotion.loadMotion( m_asFaceMotionFiles[emoID].bytes) ;
						if(fadeReset)
						{
							// Zero fade-in makes the new motion start at full weight instead of
							// blending from the previous one.
							m_sLive2DFaceMotion.setFadeIn(0);
						}
						m_sLive2DFaceManager.startMotion(m_sLive2DFaceMotion, false);
					}
				}
				m_eEmotion = emo;
			}
		}
		
		// 画面上の移動
		public void Move(Vector3 target, float time)
		{
			gameObject.SetActive(true);
			if(0 >= time)
			{
				gameObject.transform.localPosition = target;
			}
			else
			{
				Vector3 from = gameObject.transform.localPosition;
				TweenPosition move =
					NGUITools.AddMissingComponent<TweenPosition>(gameObject);
				move.from = from;
				move.to = target;
				move.duration = time;
				move.ResetToBeginning();
				move.PlayForward();
			}
		}
	
		// 色変更
		public void SetColor(float r, float g, float b)
		{
			for (int i = 0; i < m_asTextureFiles.Length; i++)
			{
				m_sLive2DModel.setTextureColor(i, r, g, b);
			}
		}

		public void SetTalk( bool sw )
		{
			m_bTalk = sw;
			if( sw )
			{
				m_fVoiceVolume = 0.0f;
			}
		}

		public void SetReverse( bool enable )
		{
			if( enable == m_bReverse )
			{
				return;
			}

			// Reversing always starts from the position saved in Awake plus m_vHangingOffset, and
			// restoring returns to that saved position.
			if( enable )
			{
				transform.localPosition = m_vBasePosi;
				transform.localPosition += m_vHangingOffset;
				transform.localRotation = new Quaternion( 3.14f,0.0f,0.0f,0.0f );
			}
			else 
			{
				transform.localPosition = m_vBasePosi;
				transform.localRotation = new Quaternion( 0.0f,0.0f,0.0f,0.0f );
			}

			m_bReverse = enable;
		}


		//口パク
		private void UpdateLipSync()
		{
			float val = 0;
			double t = UtSystem.getUserTimeMSec() / 1000.0; // 現在の時間(秒)
			double cycle = 2 * System.Math.PI * t ; // 0.3秒周期で徐々に口を開け閉めする
			float voice = m_bTalk
				? (float)(0.5 + 0.5 * System.Math.Sin(cycle / 0.3f))
				: 0.0f ;

			// The target is 0.5+0.5·sin(2πt/0.3) while talking, or 0 when silent. The value moves
			// 10% toward it when within 0.2, 30% when above it by more than 0.2, and 80%
			// otherwise. Rising from 0 toward 1 gives 0.8, then 0.96. Falling into silence gives
			// 0.672, then 0.470, then slower steps once within 0.2.
			if (Mathf.Abs( m_fVoiceVolume - voice) < 0.2f )
			{
				val = (m_fVoiceVolume * 0.9f) + ( voice * 0.1f );
			}
			else if ( (m_fVoiceVolume - voice ) > 0.2f )
			{
				val = (m_fVoiceVolume * 0.7f) + ( voice * 0.3f );
			}
			else 
			{
				val = (m_fVoiceVolume * 0.2f) + ( voice * 0.8f );
			}
			m_fVoiceVolume = val;

			m_sLive2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y", val);
		}
	}//---
}

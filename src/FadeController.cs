/*
 * Fades the screen with a UISprite overlay. Static members reach a lazily created singleton.
 * FadeIn and FadeOut set a target alpha and a duration, and Update lerps the sprite's alpha from
 * the color's stored alpha to that target. Fading out enables the sprite's collider to block
 * input; when a fade ends at alpha 0, the sprite is hidden and its collider is turned off.
 * m_sPlane must be assigned before any fade, since every fade path uses it.
 */
using UnityEngine;

/**
 * フェード
 */
[RequireComponent( typeof( Camera ) )]
public class FadeController : MonoBehaviour
{
	bool					m_bExec;		///<! 実行中か
	float					m_fProgressTime;///<! 経過時間
	float					m_fAlpha;		///<! 色のアルファ
	public UISprite			m_sPlane = null;///<! フェード用テクスチャー

	public Color			m_cColor;		///<！ フェード色
	float					m_fFadeTime = 1;///<! フェード速度
	
	/**
	 * シングルトン
	 */
	private static FadeController sInstance = null;
	public static FadeController Instance
	{
		get
		{
			// AddComponent runs Awake immediately, and Awake stores sInstance, so the getter
			// returns the new component. RequireComponent also adds a Camera to that new object.
			if( null == sInstance )
			{
				GameObject obj = new GameObject();
				obj.AddComponent< FadeController >();
			}

			return sInstance;
		}
	}

	Color _BaseColor
	{
		set{ m_cColor = value; }
		get{ return m_cColor; }
	}
	
	/**
	 * 実行中か?
	 */
	bool _IsExec
	{
		get{ return m_bExec; }
	}
	
	/**
	 * フェードアウト中か?
	 * @reutrn フェードアウト中か
	 */
	bool _IsFadeOut{
		get{
			return 1 <= m_sPlane.color.a;
		}
	}

	/**
	 * フェードイン中か?
	 * @reutrn フェードイン中か
	 */
	bool _IsFadeIn{
		get{
			return 0 >= m_sPlane.color.a;
		}
	}

	/**
	 * フェードIn
	 * @param time フェードにかかる時間
	 */
	void _FadeIn( float time = 1.5f )
	{
		m_fFadeTime = time;
		m_fAlpha = 0.0f;
		m_fProgressTime = 0.0f;
		m_bExec = true;
		m_sPlane.gameObject.SetActive( true );
		
		if( !IsExec ){
			DisableCameraInput();
		}
	}
	
	/**
	 * フェードIn
	 * @param time フェードにかかる時間
	 * @param col フェードさせる色
	 */
	void _FadeIn( float time, Color col )
	{
		m_cColor = col;
		// The alpha kept here is the previous target, so the lerp starts from where the last fade
		// ended.
		m_cColor.a = m_fAlpha;
		FadeIn( time );
	}
	
	/**
	 * フェードOut
	 * @param time フェードにかかる時間
	 */
	void _FadeOut( float time = 1.5f )
	{
		// The check comes before m_bExec is set, so input is blocked only when no fade was already
		// running.
		if( !IsExec ){
			DisableCameraInput();
		}
		m_fFadeTime = time;
		m_fAlpha = 1.0f;
		m_fProgressTime = 0.0f;
		m_bExec = true;
		m_sPlane.gameObject.SetActive( true );
	}
	
	/**
	 * フェードOut
	 * @param time フェードにかかる時間
	 * @param col フェードさせる色
	 */
	void _FadeOut( float time, Color col )
	{
		m_cColor = col;
		m_cColor.a = m_fAlpha;
		FadeOut( time );
	}
	
	/**
	 * 初期化
	 */
	void Awake()
	{
		sInstance = this;
		// Renames the host object after the class's full type name.
		sInstance.name = this.GetType().FullName;
		DontDestroyOnLoad( gameObject );
	}

	/**
	 * 初期化
	 */
	void Start()
	{
	}

	/**
	 * 更新
	 */
	public void Update()
	{
		if( !m_bExec ) return;
		
		m_fProgressTime += Time.deltaTime;
		// Example: with time 0.25, after 0.1 s progress is 0.4. Mathf.Lerp clamps progress to the
		// 0–1 range.
		float progress = m_fProgressTime / m_fFadeTime;
		
		Color col = m_cColor;
		// m_cColor.a holds the start alpha and stays unchanged until the fade finishes.
		col.a = Mathf.Lerp( m_cColor.a, m_fAlpha, progress );
		
		m_sPlane.color = col;
		
		if( 1 <= progress ){
			// Stores the target as the new start alpha for the next fade.
			m_cColor.a = m_fAlpha;
			m_sPlane.color = m_cColor;
			if( 0 >= m_fAlpha ){
				m_sPlane.gameObject.SetActive( false );
				m_sPlane.collider.enabled = false;
			}
			Debug.Log( ELogType.eSYSTEM , "EnableCameraInput" );
			m_bExec = false;
		}
	}
	
	/**
	 * カメラの入力をブロック
	 */
	private void DisableCameraInput()
	{
		m_sPlane.collider.enabled = true;
		Debug.Log( ELogType.eSYSTEM , "DisableCameraInput" );
	}

	////////////////////////////////////
	// 以下スタティック
	////////////////////////////////////
	public static Color BaseColor
	{
		set{ Instance._BaseColor = value; }
		get{ return Instance._BaseColor; }
	}
	
	public static bool IsExec
	{
		get{ return Instance._IsExec; }
	}

	public static bool IsFadeOut
	{
		get{ return Instance._IsFadeOut; }
	}

	public static bool IsFadeIn
	{
		get{ return Instance._IsFadeIn; }
	}

	/// <summary>
	/// The static defaults of 0.25 s always apply, because these wrappers pass time explicitly and
	/// bypass the instance defaults of 1.5 s.
	/// </summary>
	public static void FadeIn( float time = 0.25f )
	{
		Instance._FadeIn( time );
	}
	
	public static void FadeIn( float time, Color col )
	{
		Instance._FadeIn( time, col );
	}

	public static void FadeOut( float time = 0.25f )
	{
		Instance._FadeOut( time );
	}
	
	public static void FadeOut( float time, Color col )
	{
		Instance._FadeOut( time, col );
	}
}

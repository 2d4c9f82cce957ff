/*
 * Draws an HP bar in two layers with a short delay between them. Add moves the front gauge to the
 * new value at once and recolours it. Update waits 0.5 seconds, then moves m_fNow toward m_fNext
 * by m_fVerocity each frame and draws the under gauge from it. Init sets both layers and all
 * stored values together, and Awake calls it with 100 of 100 HP, so the bar starts full.
 */
using UnityEngine;

public class BattleLifeGauge : MonoBehaviour
{
	//==============================================================================
	// 変数
	//==============================================================================
	public UISprite m_sCurrentGauge;
	public UISprite m_sChangeGauge;
	/// <summary>
	/// The catch-up time in seconds that Add uses to scale the per-frame step for large changes.
	/// </summary>
	public float			m_fLimitTime = 0.2f;//目標値になるまでの最大時間
	
	public UILabel			m_lv;			//レベル
	public GameObject		m_lastEnemy;	//ラスト敵UI
	/// <summary>
	/// Becomes true once SetLastEnemy has run with m_lastEnemy assigned. It is not tied to the
	/// active value passed in.
	/// </summary>
	bool					m_bLastEnemyUI;	//ラスト敵UIが出ているか
	
	private float			m_fNow;			//現在HP
	private float			m_fMax;			//最大HP
	private float			m_fNext;		//次のHP
	private bool			m_bMove = false;//稼働中か？
	/// <summary>
	/// Counts down the delay before the under gauge starts to move. Add sets it only when the gauge
	/// was at rest.
	/// </summary>
	private float			m_fWaitTime;	//稼働数値
	
	/// <summary>
	/// How much m_fNow changes per frame in Update. It is positive for a rise and negative for a
	/// fall.
	/// </summary>
	private float			m_fVerocity;	//速度
	private bool			m_bDown;		//ゲージが減っているか、上がっているかを判断する
	
	//==============================================================================
	#region Monobehaviour
	void Awake () {
		if( null == m_sCurrentGauge )
		{
			m_sCurrentGauge = Util.FindOfName(transform , "hp_gage").GetComponent<UISprite>();
		}
		if( null == m_sChangeGauge )
		{
			m_sChangeGauge = Util.FindOfName(transform , "hp_gage_under").GetComponent<UISprite>();
		}

		if( null == m_lv )
		{
			Transform work = Util.FindOfName(transform,"lab_lv");
			if( work )
			{
				m_lv = work.GetComponent<UILabel>();
			}
		}

		// Uses a full gauge until the owner calls Init with real HP values.
		Init( 100 , 100 );
	}
	
	//==============================================================================
	public void Init(int now , int max , int lv = 1)
	{
		// Both layers start at the same fill, so no catch-up animation plays after Init.
		m_sCurrentGauge.fillAmount	= (float)now/(float)max;
		m_sChangeGauge.fillAmount	= (float)now/(float)max;
		m_fNow		= (float)now;
		m_fNext		= (float)now;
		m_fMax		= (float)max;

		if( m_lv )
		{
			m_lv.text = "LV"+lv.ToString();
		}
	}
	
	//==============================================================================
	public void Add(int val)
	{
		// Both values come to 1/deltaTime, so the division at the end cancels the frame rate
		// unless the large-change branch replaces fps.
		float fps = 1.0f / Time.deltaTime;
		float fpsInv = 1/Time.deltaTime;
		
		float nextval = m_fNext + (float)val;
		
		// A change of 0 counts as a fall.
		if (val <= 0)
		{
			m_bDown = true;
		}
		else
		{
			m_bDown = false;
		}
		
		// nextval を amax と 0 の範囲で調整
		if (nextval < 0)
		{
			nextval= 0;
		}
		else if (nextval > m_fMax)
		{
			nextval = m_fMax;
		}
		
		// 現在値と次の値の差分
		float def = nextval - m_fNow;
		// fps を考慮した1フレーム当たりの進む値 $fps
		float keikaF = Mathf.Abs(def / fps);
		
		// $limit が設定値より大きい場合 $fps を補正する
		if (keikaF > m_fLimitTime)
		{
			fps = def / m_fLimitTime;
		}
		else if (0 > def)
		{
			fps = -(fps);
		}
		
		m_fVerocity = fps/fpsInv;
		
		float nextF = nextval;
		
		// The front gauge jumps to the target value at once. Only the under gauge is animated.
		m_sCurrentGauge.fillAmount	= nextF/m_fMax;
		// A call during a running animation keeps the current countdown, so hits that come close
		// together do not restart the 0.5-second delay.
		if( false == m_bMove )
		{
			m_fNext = nextF;
			m_fWaitTime = 0.5f;
		}
		else
		{
			m_fNext = nextF;
		}
		m_bMove = true;
		
		// HPバーの色変更
		if( m_sCurrentGauge.fillAmount <= BattleDefine.scGaugeRedRate )
		{
			m_sCurrentGauge.color = Color.red;
		}
		else if( m_sCurrentGauge.fillAmount <= BattleDefine.scGaugeYellowRate )
		{
			m_sCurrentGauge.color = Color.yellow;
		}
		else
		{
			m_sCurrentGauge.color = Color.green;
		}
	}
	
	//==============================================================================
	public void Update()
	{
		if(  m_bMove )
		{
			m_fWaitTime -= Time.deltaTime;
			if( 0 >= m_fWaitTime )
			{			
				// The stop test depends on the direction. A fall ends once m_fNow reaches or drops
				// below m_fNext, and a rise ends once it reaches or passes it.
				if( m_bDown )
				{
					if( m_fNow <= m_fNext )
					{
						m_bMove = false;
						if( m_fNow < 0 )
						{
							m_fNow = 0;
						}
						m_fNow = m_fNext;
					}
				}
				else
				{
					if( m_fNow >= m_fNext )
					{
						m_bMove = false;
						if( m_fNow < 0 )
						{
							m_fNow = 0;
						}
						m_fNow = m_fNext;
					}
				}
				// This step also runs in the same frame that the stop check snaps m_fNow to
				// m_fNext.
				m_fNow += m_fVerocity;
				m_sChangeGauge.fillAmount = m_fNow/m_fMax;
			}
		}
	}
	#endregion
	
	//==============================================================================
	//ラスト敵UIのアクティブ設定
	public void SetLastEnemy( bool active )
	{
		if( m_lastEnemy )
		{
			m_lastEnemy.SetActive( active );
			m_bLastEnemyUI = true;
		}
	}
	
	//==============================================================================
	//ラスト敵UIのアクティブ取得
	public bool IsLastEnemyActive()
	{
		return m_bLastEnemyUI;
	}
}

/*
 * Drives a boss model's legacy Animation clips by motion enum. SetupBody parents the body object
 * under this one and resets its scale. SetupMotion adds an Animation component to the body,
 * registers one clip per motion from asset bundles and starts the standing motion. SetMotion and
 * IsPlaying then work on that component, so SetupMotion must run before either of them and before
 * any debug request in Update.
 */
using UnityEngine;

public class BossModel : MonoBehaviour {
	
	// キャラクタモーション
	public enum ECharaMotion {
		eNONE,
		
		eSTAY,		// 立ち
		eDAMAGE,	// ダメージ
		eDOWN,		// ダウン
		
		eATTACK_0,	// 攻撃1
		eATTACK_1,	// 攻撃2
		eATTACK_2,	// 攻撃3
		eATTACK_3,	// 攻撃4
		
		eDAUNTED,	// 怯む
		
		/// <summary>
		/// eNUM (9) equals the length of scCharaMotionName, and names are looked up by enum value,
		/// so both lists must keep the same order.
		/// </summary>
		eNUM
	}
	
	// モーション名格納
	public static string[] scCharaMotionName = 
	{
		string.Empty,
		
		"stay0",
		"damage",
		"down",
		"attack0",
		"attack1",
		"attack2",
		"attack3",
		"daunted"
	};
	
	public enum EParts
	{
		eBODY,
		
		ePART_A,
		ePART_B,
		
		eNUM
	}
	
	//========================================
	// メンバ変数
			
	private EEnemyType m_type;
	private int m_id;
	
    public GameObject[] m_partModel;
  	public GameObject m_body;
	
	private Animation m_anim;
	
	public ECharaMotion m_nowMotion;
	public ECharaMotion m_reqMotion;
	public bool dbgMotionChk = false;
	
	//========================================
	// メンバ関数
	
    void Awake()
    {

    }

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update ()
	{
		// モーションデバッグ
		if(dbgMotionChk){
			// Because SetMotion updates m_nowMotion, a requested motion plays once per change
			// instead of restarting every frame; eNONE means no request.
			if(m_nowMotion != m_reqMotion && m_reqMotion != ECharaMotion.eNONE){
				SetMotion(m_reqMotion);
			}
		}
	}
	
	/// <summary>
	/// モーションセット
	/// </summary>
	public void SetMotion(ECharaMotion _motion, bool stay = false, float blend = 0.0f)
	{
		// With the default blend of 0 the clip switches at once; eNONE maps to the empty name,
		// which SetupMotion never registers.
		m_anim.CrossFade(scCharaMotionName[(int)_motion], blend);
		
		if(stay){
			// Queues the standing clip with a 0.5 second fade to follow the current motion, so a
			// one-off motion returns to idle.
			m_anim.CrossFadeQueued(scCharaMotionName[(int)ECharaMotion.eSTAY], 0.5f);
		}
		
		m_nowMotion = _motion;
	}
	
	/// <summary>
	/// ボディーセットアップ
	/// </summary>
	public void SetupBody()
	{
		// モデルをセット
		m_partModel[(int)EParts.eBODY] = m_body;
		// m_partModel must already hold at least one slot; the body is reparented under this
		// object and its scale reset to 1.
		m_partModel[(int)EParts.eBODY].transform.parent = this.gameObject.transform;
		m_body.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// モーションセットアップ
	/// </summary>
	public void SetupMotion(string motionName)
	{
		// Animationコンポーネント追加し、モーション登録
		m_anim = m_body.gameObject.AddComponent<Animation>();
		
		// Clip tags are prefix plus motion name, e.g. motionName "x" with eATTACK_0 gives
		// "motion/chara/x_attack0".
		string _modelTag = "motion/chara/"+motionName+"_";
		
		// Starts at eSTAY so eNONE's empty name is skipped, registering eight clips (eSTAY to
		// eDAUNTED) under their motion names.
		for(int cnt=(int)ECharaMotion.eSTAY; cnt < (int)ECharaMotion.eNUM; ++cnt)
		{
			string _tag = _modelTag + scCharaMotionName[cnt];
			// Takes the first asset returned for the tag; the as-cast gives null if it is not an
			// AnimationClip.
			AnimationClip m_clip = AssetBundleManager.Get(_tag)[0] as AnimationClip;
			m_anim.AddClip(m_clip, scCharaMotionName[cnt]);
		}
		SetMotion(ECharaMotion.eSTAY);
	}
	
	/// <summary>
	/// モーション状態
	/// </summary>
	public bool IsPlaying()
	{
		// Reports on the last motion passed to SetMotion, not on a clip queued after it.
		if(m_anim.IsPlaying(scCharaMotionName[(int)m_nowMotion])){
			return true;
		}
		
		return false;
	}
  
}

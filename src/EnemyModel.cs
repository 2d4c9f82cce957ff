/*
 * Builds an enemy's battle model from asset bundles: a body plus optional right-hand and left-hand
 * weapon parts, then animation clips for the motions. The Setup methods queue parts through
 * LoadParts, and Update drives LoadUpdate, which loads the queued bundles one at a time and
 * attaches each through Attach. Once the queue empties, it registers clips through
 * SetupEquipMotion or SetupMotion and plays the motion held in m_initMotion. Until then, SetMotion
 * only records the requested motion. The body must be queued before any weapon, because weapons
 * read the hand bones and the size that the body attach sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyModel : MonoBehaviour
{
//*** 列挙
	public enum ECharaMotion
	{
		eNONE				= 0,
		eSTAY,
		eGO,
		eDAMAGE,
		eDOWN,
		eATTACK_0,
		eATTACK_1,
		eDAUNTED,
		eJUMP,

		eNUM
	}

	// 方向
	public enum EDir
	{
		eLEFT	= 0,
		eRIGHT,
	}

	// パーツ
	public enum EParts
	{
		eBODY	= 0,
		eWEAPON_R,	// 右手
		eWEAPON_L,	// 左手

		eNUM,
	}

//*** クラス
	// アセットの読み込み情報
	private class SAssetPartsInfo
	{
		public EParts		ePart;
		public int			iID;
		public string		sAssetPath;
		public bool			bLoad;
		public bool			bCancel;
		/// <summary>
		/// Scale for the whole model, taken from the body entry; the default constructor leaves it
		/// 0, so LoadParts always sets it.
		/// </summary>
		public float		fSize;

		public SAssetPartsInfo()
		{
			ePart		= EParts.eBODY;
			iID			= -1;
			sAssetPath	= string.Empty;
			// Starts true; LoadParts sets it false for a queued part, and Attach sets it back to
			// true.
			bLoad		= true;
			bCancel		= false;
		}
	}

//*** メンバ変数
	// モデルひな形
	private GameObject m_root = null;
	// 読み込み情報
	private SAssetPartsInfo[] m_partInfo = new SAssetPartsInfo[(int)EParts.eNUM];
	/// <summary>
	/// Entry whose bundle load has been requested and is awaited; null when nothing is in flight.
	/// </summary>
	private SAssetPartsInfo m_loading = null;
	/// <summary>
	/// FIFO queue of parts still to attach; Attach always removes index 0, so the entry being
	/// attached must be at the head.
	/// </summary>
	private System.Collections.Generic.List<SAssetPartsInfo> m_loadList = new System.Collections.Generic.List<SAssetPartsInfo>();

	// 敵の種類
	private EEnemyType m_type;

	// アセットID
	private int m_id;

	// 装備している武器
	private EEquipmentType m_mainWeapon;
	private bool m_Equip = false;

	// パーツモデル
	private GameObject[] m_partModel = null;
	private GameObject m_body = null;

	// モーション関連
	private Animation	m_anim = null;			//! モデルがもつアニメーション
	private Transform	m_rightHandTrans = null;// 右手位置
	private Transform	m_leftHandTrans = null;	// 左手位置
	public ECharaMotion	m_nowMotion = ECharaMotion.eSTAY;	//! 現在のモーション
	public ECharaMotion	m_reqMotion = ECharaMotion.eNONE;	//! 要求されるモーション
	public bool			dbgMotionChk = false;

	private GameObject m_modelRoot = null;

	private BattleModelShake m_shake = null;

	/// <summary>
	/// Starts true so an idle model skips LoadUpdate; LoadParts clears it when a part has to wait.
	/// </summary>
	private bool	m_loaded = true;	//! ロード完了したかどうか
	/// <summary>
	/// Motion requested before loading finished, replayed once clips are registered.
	/// </summary>
	private ECharaMotion	m_initMotion = ECharaMotion.eSTAY;	//! 初期モーション

	/// <summary>
	/// Indexed by ECharaMotion, so the order must match the enum; clips are registered under these
	/// names, and eNONE maps to the empty string.
	/// </summary>
	public static string[] scCharaMotionName = {
		string.Empty,
		"stay0",
		"go",
		"damage",
		"down",
		"attack0",
		"attack1",
		"daunted",
		"jump"
	};

	//---------------------------------------------------.
	//!	<summary>
	//!	Awake
	//!	</summary>
	private void Awake()
	{
		m_partModel = new GameObject[(int)EParts.eNUM];

		m_modelRoot = this.gameObject;

		m_shake = this.gameObject.GetComponent<BattleModelShake>();

		// Holder object that stays inactive while loading and is shown when the queue is done;
		// parts are parented to this object, not to it.
		m_root = new GameObject("root");
		m_root.transform.parent			= this.gameObject.transform;
		m_root.transform.localPosition	= Vector3.zero;
		m_root.transform.localScale		= Vector3.one;
		m_root.transform.localRotation	= Quaternion.identity;

		m_root.SetActive(false);
	}

	//---------------------------------------------------.
	//!	<summary>
	//!	Start
	//!	</summary>
	private void Start()
	{
	}

	//---------------------------------------------------.
	//!	<summary>
	//!	Update
	//!	</summary>
	private void Update()
	{
		// デバッグモーション再生チェック
		if( dbgMotionChk &&
			m_nowMotion != m_reqMotion && m_reqMotion != ECharaMotion.eNONE )
		{
			// Lets a motion be tried by setting m_reqMotion while dbgMotionChk is on; eNONE means
			// no request.
			SetMotion(m_reqMotion);
		}

		LoadUpdate();
	}

	//! モデルパーツの読み込みをする
	private void LoadParts(EParts part, int id, string path, float size = 1.0f)
	{
		var info			= new SAssetPartsInfo();
		info.iID			= id;
		info.ePart			= part;
		info.sAssetPath		= path;
		info.bLoad			= false;
		info.fSize			= size;

		// One slot per part; the Attach methods read the path and size from this slot, not from
		// the queued entry.
		m_partInfo[(int)part]	= info;

		m_loadList.Add(info);

		// すでに読み込み済みならそのままアタッチするが
		// そうでないときは読み込んでおいてあとで使えるようにしておく
		if( m_loadList.Count == 1 && AssetBundleManager.IsLoad(path) ){
			// An already loaded bundle with no other part queued is attached at once, so it never
			// waits in LoadUpdate and its list entry is removed inside Attach.
			Attach(info);
		}else{
			m_loaded = false;
			m_root.SetActive(false);
		}
	}

	// 読み込み状態の更新
	private void LoadUpdate()
	{
		// Returns at once unless a part is pending, so this costs nothing on idle frames.
		if( m_loaded ) return;

		// If the queue is empty on arrival, loading is marked done without showing the root or
		// setting up motions.
		if( m_loadList.Count <= 0 ){
			m_loaded = true;
			return;
		}

		// Proceeds only when nothing is in flight or the awaited bundle has arrived; otherwise
		// waits for a later frame.
		if( m_loading == null || AssetBundleManager.IsLoad(m_loading.sAssetPath) ){
			if( m_loading != null ){
				Attach(m_loading);
				m_loading = null;
			}

			// Takes the next queued entry and requests its bundle; entries with an empty path are
			// dropped without being attached.
			while( m_loading == null ){
				if( m_loadList.Count <= 0 ){
					// Queue exhausted: shows the model, registers clips for the weapon or the
					// master-data motion set, and plays the deferred motion.
					m_loaded = true;
					m_root.SetActive(m_loaded);
					if(m_Equip)
					{
						SetupEquipMotion();
					}
					else
					{
						SetupMotion();
					}
					
					SetMotion(m_initMotion);

					Debug.Log ("読み込み完了");
					
					break;
				}
				m_loading = m_loadList[0];
				if( !string.IsNullOrEmpty(m_loading.sAssetPath) ){
					// Only one bundle is requested at a time; it is attached on a later frame once
					// IsLoad reports it.
					AssetBundleManager.Load(m_loading.sAssetPath, null);
					break;
				}
				m_loading = null;
				m_loadList.RemoveAt(0);
			}

			m_root.SetActive(m_loaded);
		}
	}

	// アタッチする
	private void Attach(SAssetPartsInfo info)
	{
		info.bLoad = true;
		switch( info.ePart ){
		case EParts.eBODY:
			AttachBody();
			break;
		case EParts.eWEAPON_L:
			AttachLeftWeapon();
			break;
		case EParts.eWEAPON_R:
			AttachRightWeapon();
			break;
		}

		// Removes the head rather than info itself, which relies on info being the head entry in
		// both callers.
		m_loadList.RemoveAt(0);
	}

	//---------------------------------------------------.
	//!	<summary>
	//!	モーション再生
	//!	</summary>
	public void SetMotion( ECharaMotion motion, bool stay = false )
	{
		// Before loading finishes, the latest request replaces m_initMotion, so only the last call
		// before completion is played.
		if( false == m_loaded ){
			m_initMotion = motion;
			return;
		}

		// A fade time of 0 switches to the clip at once.
		m_anim.CrossFade( scCharaMotionName[(int)motion], 0.0f );

		if( stay ){
			// With stay set, "stay0" is queued to fade in over 0.1 seconds after the motion ends.
			m_anim.CrossFadeQueued( scCharaMotionName[(int)ECharaMotion.eSTAY], 0.1f );
		}
		
		m_nowMotion = motion;
	}

	// ボディを装着する
	public void AttachBody()
	{
		var asset = AssetBundleManager.Get(m_partInfo[(int)EParts.eBODY].sAssetPath);

		// Uses the first asset in the bundle as the model prefab.
		m_partModel[(int)EParts.eBODY] = (GameObject)Instantiate(asset[0]);
		m_body = m_partModel[(int)EParts.eBODY];
		m_partModel[(int)EParts.eBODY].transform.parent = m_modelRoot.transform;

		var partsList = m_body.GetComponentsInChildren<Transform>();

		// Scans every descendant for the hand bones by exact name; if a name repeats, the last
		// match wins.
		foreach( var q in partsList )
		{
			if(q.name == "r_hand_d")
			{
				m_rightHandTrans = q;
			}
			if(q.name == "l_hand_d")
			{
				m_leftHandTrans = q;
			}
		}


		var size = m_partInfo[(int)EParts.eBODY].fSize;
		// Scales this whole object, and so every attached part, by the body size.
		this.transform.localScale = new Vector3( size, size, size );
	}

	// 右手につける武器
	public void AttachRightWeapon()
	{
		var asset = AssetBundleManager.Get(m_partInfo[(int)EParts.eWEAPON_R].sAssetPath);

		m_partModel[(int)EParts.eWEAPON_R] = (GameObject)Instantiate(asset[0]);
		
		// Uses the body's size, so the body entry must already exist.
		var size = m_partInfo[(int)EParts.eBODY].fSize;
		m_partModel[(int)EParts.eWEAPON_R].transform.localScale = new Vector3( size, size, size );
		
		// Assigning transform.parent keeps the world transform, so the scale set above carries
		// over in world space; localPosition then snaps the weapon to the hand bone's origin.
		m_partModel[(int)EParts.eWEAPON_R].transform.parent = m_rightHandTrans;
		m_partModel[(int)EParts.eWEAPON_R].transform.localPosition = Vector3.zero;
	}

	// 左手につける武器
	public void AttachLeftWeapon()
	{
		var asset = AssetBundleManager.Get(m_partInfo[(int)EParts.eWEAPON_L].sAssetPath);

		m_partModel[(int)EParts.eWEAPON_L] = (GameObject)Instantiate(asset[0]);
		
		var size = m_partInfo[(int)EParts.eBODY].fSize;
		m_partModel[(int)EParts.eWEAPON_L].transform.localScale = new Vector3( size, size, size );
		
		m_partModel[(int)EParts.eWEAPON_L].transform.parent = m_leftHandTrans;
		m_partModel[(int)EParts.eWEAPON_L].transform.localPosition = Vector3.zero;
	}

	// ボディーをヨミコミ
	public void SetupBody(int assetId, float size)
	{
		m_id = assetId;

		// マスター情報を参照する
		MasterEnemyDetailDatainfo inf = MasterEnemyDetailData.Find(m_id);
		
		string bpath = "model/enemy/"+inf.m_model;
		LoadParts(EParts.eBODY,assetId,bpath,size);
	}

	// 右手の武器をヨミコミ
	public void SetupRightWeapon()
	{
		LoadParts(EParts.eWEAPON_R,0,"model/weapon/enemy_wpn_shield");
	}

	public void SetupSpecificRightWeapon(string name)
	{
		string wpath = "model/shield/"+name;
		
		LoadParts(EParts.eWEAPON_R,0,wpath );
	}

	// 左手の武器をヨミコミ
	public void SetupLeftWeapon(EEquipmentType type)
	{
		string wpath = "model/weapon/enemy_wpn_sword";
		
		// Types with no case, and eSWORD, load the sword model; eSTAFF and eROD share the rod
		// model.
		switch(type)
		{
			case EEquipmentType.eSWORD: 	wpath = "model/weapon/enemy_wpn_sword"; break;
			case EEquipmentType.eBLADE: 	wpath = "model/weapon/enemy_wpn_blade"; break;
			case EEquipmentType.eSTAFF:
			case EEquipmentType.eROD:   	wpath = "model/weapon/enemy_wpn_rod"; break;
			case EEquipmentType.eMACE:  	wpath = "model/weapon/enemy_wpn_mace"; break;
			case EEquipmentType.eBOW:   	wpath = "model/weapon/enemy_wpn_bow"; break;
			case EEquipmentType.eGUN:   	wpath = "model/weapon/enemy_wpn_gun"; break;
			case EEquipmentType.eRIFLE: 	wpath = "model/weapon/enemy_wpn_rifle"; break;
			case EEquipmentType.eRANCE: 	wpath = "model/weapon/enemy_wpn_lance"; break;
			case EEquipmentType.eSPEAR: 	wpath = "model/weapon/enemy_wpn_spear"; break;
			case EEquipmentType.eHAMMER:	wpath = "model/weapon/enemy_wpn_hammer"; break;
			case EEquipmentType.eRAPIER:	wpath = "model/weapon/enemy_wpn_rapier"; break;
		}
		
		// Stored for SetupEquipMotion to pick the motion set after loading.
		m_mainWeapon = type;
		
		LoadParts(EParts.eWEAPON_L,0,wpath);
	}

	public void SetupSpecificLeftWeapon(EEquipmentType type, string weaponName)
	{
		string wpath = "model/weapon/"+weaponName;
		
		m_mainWeapon = type;

		LoadParts(EParts.eWEAPON_L,0,wpath);
	}

	// 装備に適したモーションをヨミコミ
	public void SetupEquipMotion()
	{
		// Set before the loaded check, so LoadUpdate calls this method again at completion when it
		// is called early.
		m_Equip = true;

		if(!m_loaded)
		{
			return;
		}
		
		m_anim = NGUITools.AddMissingComponent<Animation>(m_body.gameObject);
		
		string pass = "Motions/Character/";
		string motion = "EM_Slash000_";
		// Same mapping as GetMotionPrefix; types with no case use EM_Slash000_.
		switch( m_mainWeapon )
		{
		case EEquipmentType.eSWORD:
		case EEquipmentType.eMACE:
			motion = "EM_Slash000_";
			break;
		case EEquipmentType.eHAMMER:
		case EEquipmentType.eBLADE:
			motion = "EM_Slash001_";
			break;
		case EEquipmentType.eGUN:
			motion = "EM_Bow000_";
			break;
		case EEquipmentType.eBOW:
			motion = "EM_Bow001_";
			break;
		case EEquipmentType.eRIFLE:
			motion = "EM_Bow002_";
			break;
		case EEquipmentType.eROD:
		case EEquipmentType.eSTAFF:
			motion = "EM_Magic000_";
			break;
		case EEquipmentType.eRANCE:
			motion = "EM_Thrust001_";
			break;
		case EEquipmentType.eSPEAR:
		case EEquipmentType.eRAPIER:
			motion = "EM_Thrust000_";
			break;
		}

		// Registers one clip per motion from eSTAY through eJUMP, eight in all; for a bow the
		// attack0 clip comes from motion/chara/EM_Bow001_attack0.
		for( int i = (int)ECharaMotion.eSTAY; i < (int)ECharaMotion.eNUM; ++i ){
			string path = "motion/chara/"+motion+scCharaMotionName[i];
			Debug.Log (path);
			var a = AssetBundleManager.Get(path);
			AnimationClip clip = a[0] as AnimationClip;
			m_anim.AddClip(clip,scCharaMotionName[i]);
		}

		SetMotion(m_initMotion);
	}

	// モーションをヨミコミ
	public void SetupMotion()
	{
		// Cleared before the loaded check, so LoadUpdate calls this method at completion instead
		// of SetupEquipMotion.
		m_Equip = false;

		if(!m_loaded)
		{
			return;
		}

		m_anim = NGUITools.AddMissingComponent<Animation>(m_body.gameObject);

		// マスター情報を参照する
		MasterEnemyDetailDatainfo inf = MasterEnemyDetailData.Find(m_id);

		string pass = "Motions/Character/"+inf.m_motion+"_";

		for( int i = (int)ECharaMotion.eSTAY; i < (int)ECharaMotion.eNUM; ++i ){
			// The motion set name comes from master data; if it were "abc", the damage clip path
			// would be motion/chara/abc_damage.
			string path = "motion/chara/"+inf.m_motion+"_"+scCharaMotionName[i];
			Debug.Log (path);
			AnimationClip att = AssetBundleManager.Get(path)[0] as AnimationClip;
			m_anim.AddClip(att,scCharaMotionName[i]);
		}

		SetMotion(m_initMotion);
	}

	// 再生中かどうか（ダメージモーションなど）
	public bool IsPlaying()
	{
		// True only while the clip of the last motion set through SetMotion is playing.
		if( m_anim.IsPlaying( scCharaMotionName[(int)m_nowMotion] ) ){
			return true;
		}

		return false;
	}

	// ふるえ開始
	public void SetShake( float time )
	{
		m_shake.SetShake( time );
	}

	// 方向
	public void SetDirection( BattleCharacter.EDir dir )
	{
		// パーツ全部
		if( dir == BattleCharacter.EDir.eRIGHT ){
			// Right faces the identity rotation; any other value turns the object 90 degrees about
			// Y.
			Quaternion rot = Quaternion.Euler( Vector3.zero );
			gameObject.transform.localRotation = rot;
		}else{
			Quaternion rot = Quaternion.Euler( new Vector3( 0, 90, 0 ) );
			gameObject.transform.localRotation = rot;
		}
	}

	// 盾のオン/オフ
	public void DispShield( bool active )
	{
		// The Unity null check skips the call when no right-hand part has been attached.
		if(m_partModel[(int)EParts.eWEAPON_R])
		{
			m_partModel[(int)EParts.eWEAPON_R].SetActive( active );
		}
	}

	/// <summary>
	/// Returns the motion-set prefix for a weapon type; types with no case get EM_Slash000_.
	/// </summary>
	public static string GetMotionPrefix( EEquipmentType type )
	{
		string motion = "EM_Slash000_";
		switch( type )
		{
		case EEquipmentType.eSWORD:
		case EEquipmentType.eMACE:
			motion = "EM_Slash000_";
			break;
		case EEquipmentType.eHAMMER:
		case EEquipmentType.eBLADE:
			motion = "EM_Slash001_";
			break;
		case EEquipmentType.eGUN:
			motion = "EM_Bow000_";
			break;
		case EEquipmentType.eBOW:
			motion = "EM_Bow001_";
			break;
		case EEquipmentType.eRIFLE:
			motion = "EM_Bow002_";
			break;
		case EEquipmentType.eROD:
		case EEquipmentType.eSTAFF:
			motion = "EM_Magic000_";
			break;
		case EEquipmentType.eRANCE:
			motion = "EM_Thrust001_";
			break;
		case EEquipmentType.eSPEAR:
		case EEquipmentType.eRAPIER:
			motion = "EM_Thrust000_";
			break;
		}
		return motion;
	}
}

/*
 * Builds a character out of separately loaded part models (body, face, hair, helm and up to two
 * hand-held weapons) under one root object that stays hidden while loading, then drives its
 * animation clips, a color fade and texture swaps. Each setup call destroys a part and queues a
 * load request. Update's LoadUpdate fetches the queued asset bundles one at a time in queue order
 * and parents later parts onto bones found in the body. When the queue empties it shows the root,
 * applies the stored layer, adds motion clips and plays idle. Every attached material is recorded
 * in lists that the fade and the rock and break texture swaps walk.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Character モデル.
/// </summary>
public class CharaModel : MonoBehaviour {
    /// <summary>
    /// パーツの種類.
    /// </summary>
    public enum EParts
    {
        eBODY = 0,      // ボディ.
        eFACE,          // 顔.
        eHAIR,          // 髪.
        eHELM,          // へルム.
        /// <summary>
        /// eWEAPON_L must stay directly after eWEAPON_R: the paired-weapon attach writes its second
        /// piece to slot eWEAPON_R + 1.
        /// </summary>
        eWEAPON_R,      // 武器 右手.
        eWEAPON_L,      // 武器 左手.
        /// <summary>
        /// Sizes m_partModel and m_partInfo, so every value above it is used as an array index.
        /// </summary>
        eNUM            // パーツの数.
    }

    // キャラのモーション.
    public enum ECharaMotion
    {
        eNONE = 0,  // エラー用.
        eSTAY,      // 待機
        eSTAY_DYING, // 瀕死待機
        eGO,        // 歩く
        eGO_DYING, // 瀕死歩く
        eRUN,       // 走る
        eDAMAGE,    // 攻撃を受ける
        eDAUNTED,   // 怯ませ
        eDOWN,      // ダウン
        eATTACK_0,  // 攻撃 0
        eATTACK_1,  // 攻撃 1
        eATTACK_2,  // 攻撃 2
        eFLICK_L,   // 左フリック攻撃
        eFLICK_U,   // 上フリック攻撃
        eJUMP,      // ジャンプ
        eSKILL_0,   // 必殺技 0
        eSKILL_1,   // 必殺技 1
        eWINNER,    // 勝利
        /// <summary>
        /// The values index scCharaMotionName, and SetupMotion loops from eSTAY up to this bound,
        /// so a new motion needs a name inserted at the same position in that table.
        /// </summary>
        eNUM        // モーションの数.
    }

    /// <summary>
    /// One entry per ECharaMotion value in the same order, 18 in all; the empty first entry pairs
    /// with eNONE. Each name is both the clip key in the Animation component and the suffix of the
    /// clip's asset path, e.g. eATTACK_1 is index 10, "attack1".
    /// </summary>
    public static string[] scCharaMotionName = new string[] // キャラモーションネーム.
                                        {
                                            string.Empty,
                                            "stay0"    , "stay1"  , "go"    , "go1"           ,
                                            "run"      , "damage" , "daunted", "down"          ,
                                            "attack0"  , "attack1", "attack2", "attack_l"     ,
                                            "attack_u" , "jump"   , "skill0" , "skill1"        ,
                                            "winner",
                                        };


    /// <summary>
    /// FadeUpdate does nothing while the type is eNONE; FadeOut and FadeIn set eOUT or eIN, and the
    /// fade sets it back to eNONE once the end color is reached.
    /// </summary>
    public enum EFade
    {
        eNONE = 0,
        eIN,
        eOUT,
    }

    /// <summary>
    /// アタッチするアセットを読み込みたい時用のクラス.
    /// </summary>
    private class SAssetPartsInfo
    {
        public EParts ePart;             // モデルパーツ.
        public int    iID;               // ID
        public string sAssetPath;        // アセットパス.
        /// <summary>
        /// Stays true for a fresh slot; LoadParts clears it while the request is queued and the
        /// attach step sets it again.
        /// </summary>
        public bool   bLoad;             // 読み込み完了フラグ.
        public bool   bCancel;           // キャンセル状態の時はデストロイを返す.

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SAssetPartsInfo()
        {
            ePart = EParts.eBODY;
            // -1 marks a slot never loaded; DestroyParts sets the id to 0 when a part is removed.
            iID   = -1;
            sAssetPath = string.Empty;
            bLoad      = true;
            bCancel    = false;
        }
    }

    //=============================================================================
    /*!
     *  キャラクタのモデル情報.
     *  パーツごとで別れ、その集合体がキャラクタとなります.
     */
    //=============================================================================
    // パーツのモデル.
    public GameObject[] m_partModel;

    //--------------------------------------------------------
    // ルートパーツ.
    private GameObject m_root;
    // ボディパーツ.
    private GameObject m_body;
    // アニメーション.
    private Animation m_anim;
    // 頭のトランスフォーム.
    private Transform m_headTrans;
    // 右手のトランスフォーム.
    private Transform m_rightHandTrans;
    // 左手のトランスフォーム.
    private Transform m_leftHandTrans;
    // 現在再生中の、キャラ共通モーション.
    public ECharaMotion m_nowMotion;
    // 再生要求をしている、キャラ共通モーション.
    public ECharaMotion m_reqMotion;

    /// <summary>
    /// Read by AttachMainWeapon to choose paired or single attachment and by both motion setups to
    /// choose a clip-path prefix, so SetWeapon has to be called before the weapon finishes loading.
    /// </summary>
    private EEquipmentType  m_weapon;
    //--------------------------------------------------------
    // キャラクタID
    private int m_charaID;
    // 兜装備中フラグ.
    private bool m_equipedHelm;
    // 二武器フラグ.
    private bool m_bDualWeapon;
    // モーションチェック用.
    public bool dbgMotionChk;

    // キャラクタ肌情報.
    private CharaSkinInfo m_skinInfo;
    // キャラクタ兜情報.
    private CharaHelmInfo m_helmInfo;
    // レイヤー.
    private int m_layer;

    /// <summary>
    /// Static, so every CharaModel shares one rock and one break texture; Init loads each only
    /// while it is still null.
    /// </summary>
    public static Texture m_rockTexture;
    public static Texture m_breakTexture;

    // 左フリック攻撃用モーションを設定中.
    private bool m_bFlickLeftMotion = false;
    private string m_flickLeftMotionName = string.Empty;
    // 上フリック攻撃用モーションを設定中.
    private bool m_bFlickUpMotion = false;
    private string m_flickUpMotionName = string.Empty;

    //--------------------------------------------------------
    // アセット読み込み管理用変数.
    private SAssetPartsInfo[] m_partInfo = new SAssetPartsInfo[(int)EParts.eNUM];
    // アセット読み込みリスト
    private List<SAssetPartsInfo> m_loadList    = new List<SAssetPartsInfo>();
    // アセット読み込み終了フラグ.
    private bool m_loaded                       = true;
    // 読み込み中データ
    private SAssetPartsInfo m_loading           = null;

    //--------------------------------------------------------
    // フェード管理用変数.
    private CharaModel.EFade m_fadeType = EFade.eNONE;               // フェードタイプ.
    /// <summary>
    /// m_material and m_textureList are parallel: index i of the texture list holds the main
    /// texture material i had when registered, which SetRockTexture restores.
    /// </summary>
    private List<Material>  m_material = new List<Material>();     // 色を参照するマテリアル.
    public List<Texture>    m_textureList = new List<Texture>();    // テクスチャ記憶.
    /// <summary>
    /// Same pairing for weapon materials; weapon renderers are registered here in addition to
    /// m_material, so they appear in both pairs.
    /// </summary>
    private List<Material>  m_weaponMaterial = new List<Material>();   // 武器の色を参照するマテリアル.
    public List<Texture>    m_weaponTextureList = new List<Texture>();  // 武器テクスチャ記憶.
    /// <summary>
    /// Both timers are reset by FadeOut and FadeIn; m_currentTime only advances after the delay has
    /// run out.
    /// </summary>
    private float           m_fadeTime         = 0.0f;      // フェードする秒数.
    private float           m_currentTime      = 0.0f;      // 現在の経過時間.
    private float           m_delayTime        = 0.0f;      // 遅延時間.
    private float           m_currentDelayTime = 0.0f;      // 現在の遅延時間.
    private Color           m_defaultColor    = new Color( 1.0f, 1.0f, 1.0f, 1.0f );   // フェード色デフォルト.
    /// <summary>
    /// A fade-out moves every registered material's _Color from white toward this grey; a fade-in
    /// moves it back.
    /// </summary>
    private Color           m_targetColor     = new Color( 0.4f, 0.4f, 0.4f, 1.0f );   // フェードターゲット色.
    /// <summary>
    /// Set by a running fade-out and left true after it ends; a fade-in only writes colors while
    /// this is true.
    /// </summary>
    private bool            m_bFade = false;             // フェード中ならtrue.

	/// <summary>
	/// Fetched from the same GameObject in Init and used only by SetShake.
	/// </summary>
	private BattleModelShake m_shake;		// 振動用.

    //--------------------------------------------------------
    // 初期化管理.
    private bool m_bInit = false;

    /// <summary>
    /// フリックモーションの名前を設定.
    /// </summary>
    public void SetFlickLeftMotionName( string name ) { m_flickLeftMotionName = name; }
    /// <summary>
    /// Both names must be set before SetupMotion runs; an empty name means that flick clip is not
    /// added at all.
    /// </summary>
    public void SetFlickUpMotionName( string name ) { m_flickUpMotionName = name; }

    /// <summary>
    /// 郡モデル用のキャラか.
    /// </summary>
    public bool MenuModel { get; set; }

    /// <summary>
    /// キャラID.
    /// </summary>
    public int CharaID{ get { return m_charaID; } }

    /// <summary>
    /// アセットの読み込み完了フラグを取得.
    /// </summary>
    public bool IsLoad{ get { return m_loaded; } }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init()
    {
        // Guarded so that Awake and CreateChara both calling it builds the lists, slot records and
        // root only once.
        if( m_bInit == false ) {
            m_partModel        = new GameObject[(int)EParts.eNUM];
            m_material         = new List<Material>();
            m_textureList      = new List<Texture>();
            m_weaponMaterial   = new List<Material>();
            m_weaponTextureList= new List<Texture>();
            m_shake            = this.gameObject.GetComponent<BattleModelShake>();

            // Every slot gets a default record so each part index has one before LoadParts
            // replaces it.
            for( int i = 0; i < m_partInfo.Length; i++ ) {
                m_partInfo[i] = new SAssetPartsInfo();
            }

            // Loaded from Resources once for all instances; later instances find the static
            // already set.
            if( m_rockTexture == null ) {
                m_rockTexture  = (Texture)Resources.Load( "Battle/rock"    );
            }
            if( m_breakTexture == null ) {
                m_breakTexture = (Texture)Resources.Load( "Battle/destroy" );
            }

            // パーツの親.
            m_root = new GameObject( "root" );
            m_root.transform.parent = this.gameObject.transform;
            m_root.transform.localPosition = Vector3.zero;
            m_root.transform.localScale    = Vector3.one;
            m_root.transform.localRotation = Quaternion.identity;
            // The root stays inactive while parts load, so a half-built character is not shown;
            // LoadUpdate activates it once the queue is empty.
            m_root.SetActive( false );

            m_bInit = true;
        }
    }

	//=============================================================================
	/*!
	 *  @brief  Awake()関数.
	 */
	//=============================================================================
	private void Awake() {
        // Init runs in Awake so the root and lists exist before outside code calls the setup
        // methods.
        Init();
	}

    //=============================================================================
	/*!
	 *  @brief  Start()関数.
	 */
	//=============================================================================
	void Start () {
	}

	//=============================================================================
	/*!
	 *  @brief  Update()関数.
	 */
	//=============================================================================
	void Update () {
        // Inspector testing aid: with dbgMotionChk on, setting m_reqMotion to any motion other
        // than eNONE plays it whenever it differs from m_nowMotion.
        if( dbgMotionChk == true ) {
            if( m_nowMotion != m_reqMotion ) {
                if( m_reqMotion != ECharaMotion.eNONE ) {
                    SetMotion( m_reqMotion );
                }
            }
        }

        // Fade runs before loading each frame, so materials registered by a part attached this
        // frame get their first fade color on the next frame.
        FadeUpdate();
        LoadUpdate();
    }

    /// <summary>
    /// モデル情報生成前にレイヤー設定.
    /// </summary>
    public void SetLayer( int layer )
    {
        // The layer is also stored because parts instantiated later do not pick it up; LoadUpdate
        // re-applies m_layer once the last part attaches.
        m_layer = layer;
        Util.SetLayerRecursively( this.gameObject, layer );
    }

    /// <summary>
    /// idの指定があれば取得、なければデフォを返す.
    /// </summary>
    public static int GetModelIdOrDefault( int chara, int id, EEquipmentPart part )
    {
        // Only a positive id counts as an explicit choice; 0 and negatives fall back to the
        // character's default for that equipment part, which can itself be 0 or less.
        if( id > 0 ) {
            return id;
        } else {
            return GameStateManager.GetDefaultModelId( chara, part );
        }
    }

	/// <summary>
	/// Depends only on its arguments. Returns an empty string when a part should not be loaded
	/// (left hand with no id, hair under an eNO_FACE helm, helm with no default, unknown part), and
	/// LoadUpdate drops such entries without loading.
	/// </summary>
	public static string GetAssetPath(int chara, EParts part, int id, CharaHelmInfo helm=null, bool useHelm=false)
	{
		string ret = string.Empty;
		switch(part)
		{
		// Face and hair are keyed by character id padded to four digits: chara 12 gives
		// "model/chara/Ch_face0012".
		case EParts.eFACE:
			// 顔.
			ret = "model/chara/Ch_face" + string.Format( "{0:D4}", chara );
			break;
		case EParts.eHAIR:
			// ヘルムのタイプがNO_FACEの時は、体の後ろに隠す必要がある.
			if( null != helm && helm.GetHelmType() == CharaHelmInfo.EHelmType.eNO_FACE ) {
				return string.Empty;
			}
			// 髪.
			ret = "model/chara/Ch_hair" + string.Format( "{0:D4}", chara );
			// The suffix picks the hair variant: chara 12 without a helm gives
			// "model/chara/Ch_hair0012_00", with one "_01". LoadUpdate passes m_equipedHelm, which
			// AttachHelm sets before hair is dequeued.
			if( useHelm == false ) {
				ret += "_00";
			} else {
				ret += "_01";
			}
			break;
		// The right hand always resolves to some id: 0 or less uses the main-weapon default.
		case EParts.eWEAPON_R:
			// 右手.
			int weaponRHandID = GetModelIdOrDefault(chara, id, EEquipmentPart.eMAIN_WEAPON);
			// モデルファイル名.
			ret = "model/weapon/weapon" + string.Format( "{0:D5}", weaponRHandID );
			// Ids from 10000000 up switch to the m_ prefixed file and drop that offset: 10000023
			// gives "model/weapon/m_weapon00023", while 345 gives "model/weapon/weapon00345". The
			// padding is a minimum width, so longer ids print in full.
			if( weaponRHandID >= 10000000 ) {
				ret = "model/weapon/m_weapon" + string.Format( "{0:D5}", weaponRHandID - 10000000 );
			}
			break;
		case EParts.eWEAPON_L:
			// 左手.
			if( 0 >= id ) {
				// No id means no left-hand item; unlike the right hand there is no default lookup.
				return ret;
			}
			// モデルファイル名.
			ret = "model/shield/shield" + string.Format( "{0:D5}", id );
			if( id >= 10000000 ) {
				id = id - 10000000;
				ret = "model/shield/m_shield" +string.Format( "{0:D5}", id );
			}
			break;
		case EParts.eHELM:
			// ヘルム.
			if( id <= 0 ) {
				// Only the default lookup can yield no helm: if the default is also 0 or less the
				// path stays empty and nothing is loaded.
				int helmID = GetModelIdOrDefault(chara, id, EEquipmentPart.eHEAD);
				if (helmID > 0) {
					ret = "model/helm/" + string.Format( "helm{0:D5}", helmID );
				}
			} else if( id >= 10000000 ) {
				// Same offset rule as weapons: 10000005 gives "model/helm/m_helm00005".
				id = id - 10000000;
				ret = "model/helm/" + string.Format( "m_helm{0:D5}", id );
			} else {
				ret = "model/helm/" + string.Format( "helm{0:D5}", id );
			}
			break;
		case EParts.eBODY:
			// Unlike the helm, the body id is replaced by its default before the checks below, so
			// a default of 0 reaches the next test.
			id = GetModelIdOrDefault(chara, id, EEquipmentPart.eBODY);
			ret = "model/body/body" + string.Format( "{0:D5}", id );
			// A resolved id of 0 selects the character's own body model keyed by four-digit
			// character id, e.g. "model/chara/Ch_body0012".
			if( 0 == id ) {
				id = chara;
				ret = "model/chara/Ch_body" + string.Format( "{0:D4}", id );
			} else if( id >= 10000000 ) {
				id = id - 10000000;
				ret = "model/body/m_body" + string.Format( "{0:D5}", id );
			}
			break;
		default:
			break;
		}
		return ret;
	}

    /// <summary>
    /// オジェクトを生成.
    /// </summary>
    private void LoadParts( EParts part, int id )
    {
        // Replacing the slot record means DestroyParts and the attach routines see this newest
        // request. Appending and clearing m_loaded restart LoadUpdate, and hiding the root keeps
        // all parts invisible until the queue drains. The path set here is recomputed when the
        // entry reaches the queue head.
        SAssetPartsInfo info = new SAssetPartsInfo();
        info.iID         = id;
        info.ePart       = part;
		info.sAssetPath  = GetAssetPath(m_charaID, part, id, m_helmInfo, m_equipedHelm);
        info.bLoad       = false;
        m_partInfo[(int)part] = info;
        m_loadList.Add( info );
        m_loaded         = false;
        m_root.SetActive( false );
    }

    //=============================================================================
    /*!
     *  @brief  LoadUpdate()関数.
     *  @notes  毎フレーム呼び出され、読み込みバッファから読み込み終わったら.
     *               順番にアニメーターにアタッチされます.
     */
    //=============================================================================
    void LoadUpdate()
    {
        // ロード完了していれば何もしない.
        if( m_loaded == true ) {
            // Nothing is queued or in flight once every requested part has attached.
            return;
        }

        // ロード配列が0なら完了.
        if( 0 >= m_loadList.Count ) {
            // Reached when DestroyParts emptied the queue before any load began.
            m_loaded = true;
            return;
        }

        // ロード中のデータが無いか、再生中のデータがロードが完了したら.
        if( null == m_loading || AssetBundleManager.IsLoad( m_loading.sAssetPath ) ) {
            // アタッチ.
            if( null != m_loading ) {
                // Attach removes m_loadList[0], relying on the in-flight entry still being the
                // queue head.
                Attach( m_loading );
                m_loading = null;
            }

            // オブジェクトが生成されきるまで.
            while( m_loading == null ) {
                // リストの数が0になったら全ての部位読み込み終了.
                if( 0 >= m_loadList.Count ) {
                    // Finishing happens only here, in the same frame as the last attach or skip.
                    m_loaded = true;
                    // 生成の際にオブジェクトがInactive状態のままだとレイヤーが設定されないので.
                    // 生成し終わった後に自身がレイヤーを参照して、再帰的に設定.
                    Util.SetLayerRecursively( this.gameObject, m_layer );
                    m_root.SetActive( m_loaded );
                    if (MenuModel) {
                        SetupMenuMotion(true);
                    } else {
                        SetupMotion();
                    }
                    // Starts idle right after the clips are added; SetMotion does nothing until
                    // m_loaded is true, which was set just above.
                    SetMotion( ECharaMotion.eSTAY );
                    Debug.Log("読み込み完了");
                    break;
                }
                // 先頭を読む.
                m_loading = m_loadList[0];
                // アセットパスを更新（装備してるアイテムが変わるかもしれないので）.
				m_loading.sAssetPath = GetAssetPath(m_charaID, m_loading.ePart, m_loading.iID, m_helmInfo, m_equipedHelm);
                // Recomputing the path at dequeue lets earlier attachments feed later paths: the
                // helm's type and m_equipedHelm are known by the time hair is dequeued. An empty
                // path is dropped and the loop moves on, so several skipped parts can be consumed
                // in one frame.
                if (!string.IsNullOrEmpty(m_loading.sAssetPath)) {
                    AssetBundleManager.Load( m_loading.sAssetPath, null );
                    break;
                } else {
                    // インスタンス解除
                    m_loading = null;
                    // 先頭を削除.
                    m_loadList.RemoveAt(0);
                }
            }
            // Runs whenever a load completes or starts, keeping the root hidden until m_loaded
            // turns true.
            m_root.SetActive( m_loaded );
        }
    }

    /// <summary>
    /// ロード終了したパーツから削除.
    /// </summary>
    private void Attach( SAssetPartsInfo info )
    {
        // ロード済みにする.
        info.bLoad = true;

        // Each attach routine reads its asset path from m_partInfo for the part, so the record in
        // the slot has to be the one that was loaded.
        switch (info.ePart )
        {
        case EParts.eBODY:      AttachBody();       break;

        case EParts.eHELM:      AttachHelm();       break;

        case EParts.eFACE:      AttachFace();       break;

        case EParts.eHAIR:      AttachHair();       break;

        case EParts.eWEAPON_R:  AttachMainWeapon(); break;

        case EParts.eWEAPON_L:  AttachSubWeapon();  break;
        }
        // 先頭を削除.
        m_loadList.RemoveAt(0);
    }

    /// <summary>
    /// 装備が変わるとインスタンスIDが変わるのでここで必要な情報を生成.
    /// </summary>
    public void CreateChara()
    {
        // Init is called again here; after its first call it does nothing.
        Init();
        // Queue order matters: the body comes first because its head and hand bones parent later
        // parts, and the helm comes before face and hair because its type decides whether they
        // show and which hair variant loads.
        SetupBody(m_charaID);
        SetupHelm(1);
        SetupFace();
        SetupHair();
        SetupMainWeapon(0);
        SetupSubWeapon(0);
        // These motion calls return at once because parts are now queued; LoadUpdate repeats the
        // motion setup and the idle motion when the last part attaches.
        if (MenuModel) {
            SetupMenuMotion(false);
        } else {
            SetupMotion();
        }
        SetMotion( ECharaMotion.eSTAY );
    }

    /// <summary>
    /// 装備の生成.
    /// </summary>
    private void AttachBody()
    {
        m_partInfo[(int)EParts.eBODY].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eBODY].sAssetPath );
        // Only the first object in the bundle is instantiated.
        m_partModel[(int)EParts.eBODY]      = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eBODY] );
        m_body = m_partModel[(int)EParts.eBODY];
        // 親を設定,行列初期化.
        m_partModel[(int)EParts.eBODY].transform.parent        = m_root.transform;
        m_partModel[(int)EParts.eBODY].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eBODY].transform.localScale    = Vector3.one;
        m_partModel[(int)EParts.eBODY].transform.localRotation = Quaternion.identity;

        // ボディのトランスフォーム情報を記録(立ち絵に転用するときは取れない).
        Transform[] tmp = m_body.GetComponentsInChildren<Transform>( true );
        // Bones are searched including inactive children. Helm, face and hair parent to head_d and
        // weapons to the hand bones, so those parts depend on the body attaching first; a body
        // lacking one of these names leaves that field unchanged.
        foreach( Transform trans in tmp ) {
            if( trans.name == "head_d" ) {
                m_headTrans = trans;
            } else if( trans.name == "r_hand_d" ) {
                m_rightHandTrans = trans;
            } else if( trans.name == "l_hand_d" ) {
                m_leftHandTrans = trans;
            }
        }
    }

    private void AttachHelm()
    {
        m_partInfo[(int)EParts.eHELM].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eHELM].sAssetPath );
        m_partModel[(int)EParts.eHELM]      = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eHELM] );
        m_partModel[(int)EParts.eHELM].transform.parent        = m_headTrans;
        m_partModel[(int)EParts.eHELM].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eHELM].transform.localScale    = Vector3.one;
        m_partModel[(int)EParts.eHELM].transform.localRotation = Quaternion.identity;

        // A missing component only logs a warning; later checks treat a null m_helmInfo as a helm
        // that hides nothing.
        m_helmInfo = m_partModel[(int)EParts.eHELM].GetComponent<CharaHelmInfo>();
        if( m_helmInfo == null ) {
            Debug.LogWarning( "Not HelmInfo : " + m_partInfo[(int)EParts.eHELM].sAssetPath );
        }

        // A helm selects the with-helm hair variant, except an eFULL_FACE helm, which keeps the
        // plain one.
        m_equipedHelm = true;
        if( m_helmInfo && m_helmInfo.GetHelmType() == CharaHelmInfo.EHelmType.eFULL_FACE ) {
            m_equipedHelm = false;
        }
    }

    private void AttachFace()
    {
        m_partInfo[(int)EParts.eFACE].bLoad = true;
        // The asset is fetched before the helm check, so with an eNO_FACE helm the face bundle is
        // still loaded but never instantiated and the slot stays empty.
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eFACE].sAssetPath );

        // フルフェイスの兜の時は顔を表示しない.
        if( m_helmInfo && m_helmInfo.GetHelmType() == CharaHelmInfo.EHelmType.eNO_FACE ) {
            return;
        }
        // 顔.
        m_partModel[(int)EParts.eFACE]          = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eFACE] );
        m_partModel[(int)EParts.eFACE].transform.parent        = m_headTrans;
        m_partModel[(int)EParts.eFACE].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eFACE].transform.localScale    = Vector3.one;
        m_partModel[(int)EParts.eFACE].transform.localRotation = Quaternion.identity;

        m_skinInfo = m_partModel[(int)EParts.eFACE].GetComponent<CharaSkinInfo>();
        // Puts the face's skin texture on the body's skin materials; this relies on the body
        // having attached first.
        SetSkinTexture();
    }

    private void AttachHair()
    {
        m_partInfo[(int)EParts.eHAIR].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eHAIR].sAssetPath );

        // Reached only when GetAssetPath gave a non-empty path; an eNO_FACE helm makes that path
        // empty.
        m_partModel[(int)EParts.eHAIR]          = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eHAIR] );
        m_partModel[(int)EParts.eHAIR].transform.parent        = m_headTrans;
        m_partModel[(int)EParts.eHAIR].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eHAIR].transform.localScale    = Vector3.one;
        m_partModel[(int)EParts.eHAIR].transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// メイン武器をアタッチ.
    /// </summary>
    private void AttachMainWeapon()
    {
        // Dual swords and knuckles load as one object holding both hands' pieces; every other type
        // is a single right-hand object.
        switch( m_weapon ) {
        case EEquipmentType.eDUALSWORD:
        case EEquipmentType.eKNUKCLE:
            AttachDualWeapon();
            break;
        default:
            AttachNormalWeapon();
            break;
        }
    }

    /// <summary>
    /// 通常武器.
    /// </summary>
    private void AttachNormalWeapon()
    {
        m_partInfo[(int)EParts.eWEAPON_R].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_R].sAssetPath );

        m_partModel[(int)EParts.eWEAPON_R] = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eWEAPON_R] );
        SettingWeaponMaterial (m_partModel[(int)EParts.eWEAPON_R] );
        m_partModel[(int)EParts.eWEAPON_R].transform.parent        = m_rightHandTrans;
        m_partModel[(int)EParts.eWEAPON_R].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eWEAPON_R].transform.localScale    = Vector3.one;

        // A single weapon is turned 180 degrees about Y against the hand bone; paired pieces keep
        // zero rotation.
        Quaternion q = Quaternion.Euler( new Vector3( 0.0f, 180.0f, 0.0f ) );
        m_partModel[(int)EParts.eWEAPON_R].transform.localRotation = q;
        // Cleared so the next SetupNormalMainWeapon treats the left slot as a shield and leaves
        // it.
        m_bDualWeapon = false;
    }

    /// <summary>
    /// ダブル武器.
    /// </summary>
    private void AttachDualWeapon()
    {
        m_partInfo[(int)EParts.eWEAPON_R].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_R].sAssetPath );

        // The container is instantiated only to take its two children apart.
        GameObject dual = (GameObject)Instantiate( asset[0] );
        Vector3 rot = new Vector3( 0.0f, 0.0f, 0.0f );
        if( m_weapon == EEquipmentType.eDUALSWORD ) {
            rot = new Vector3( 0.0f, 0.0f, 0.0f );
        }

        // 右左手の順番で生成されている事が前提.
        GameObject[] weapons = new GameObject[2];
        Transform  findTrans;
        // Each piece is looked up by the plain bone name first, then by the _w variant.
        findTrans  = dual.transform.FindChild( "l_hand_d" );
        if( findTrans ) {
            weapons[0] = findTrans.gameObject;
        } else {
            findTrans  = dual.transform.FindChild( "l_hand_d_w" );
            weapons[0] = findTrans.gameObject;
        }
        findTrans  = dual.transform.FindChild( "r_hand_d" );
        if( findTrans ) {
            weapons[1] = findTrans.gameObject;
        } else {
            findTrans  = dual.transform.FindChild( "r_hand_d_w" );
            weapons[1] = findTrans.gameObject;
        }
        // Pieces and hands pair by index: weapons[0] goes to the right hand and weapons[1] to the
        // left.
        Transform[] hands = new Transform[2];
        hands[0] = m_rightHandTrans;
        hands[1] = m_leftHandTrans;

        // Writes both hand slots, eWEAPON_R and eWEAPON_L, and registers both pieces for fades and
        // break textures.
        for( int i = 0; i < 2; i++ ) {
            m_partModel[(int)EParts.eWEAPON_R + i] = weapons[i];
            RegistMaterial( m_partModel[(int)EParts.eWEAPON_R + i] );
            SettingWeaponMaterial( m_partModel[(int)EParts.eWEAPON_R + i] );
            m_partModel[(int)EParts.eWEAPON_R + i].transform.parent        = hands[i];
            m_partModel[(int)EParts.eWEAPON_R + i].transform.localPosition = Vector3.zero;
            m_partModel[(int)EParts.eWEAPON_R + i].transform.localScale    = Vector3.one;

            Quaternion q = Quaternion.Euler( rot );
            m_partModel[(int)EParts.eWEAPON_R + i].transform.localRotation = q;
        }
        // The pieces were moved under the hand bones first, so destroying the emptied container
        // does not take them with it.
        Destroy( dual );
        // Tells the next main-weapon setup to clear the left slot as well.
        m_bDualWeapon = true;
    }

    private void AttachSubWeapon()
    {
        m_partInfo[(int)EParts.eWEAPON_L].bLoad = true;
        Object[] asset = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_L].sAssetPath );

        m_partModel[(int)EParts.eWEAPON_L]          = (GameObject)Instantiate( asset[0] );
        RegistMaterial( m_partModel[(int)EParts.eWEAPON_L] );
        m_partModel[(int)EParts.eWEAPON_L].transform.parent        = m_leftHandTrans;
        m_partModel[(int)EParts.eWEAPON_L].transform.localPosition = Vector3.zero;
        m_partModel[(int)EParts.eWEAPON_L].transform.localScale    = Vector3.one;
        m_partModel[(int)EParts.eWEAPON_L].transform.localRotation = Quaternion.identity;
    }

	//=============================================================================
    /*!
     *  @brief  SetMotion()関数.
     *  @param  motion   [in]  モーション.
     *  @param  stay  [in]  待機モーションに戻る.
     *  @param  fadeTime [in]  フェード時間.
     *  @param	dying [in] 瀕死かどうか.
     */
    //=============================================================================
	public void SetMotion( ECharaMotion motion, bool stay = false, float fadeTime = 0.0f, bool dying = false )
    {
        // Ignored while parts load, since the Animation component and clips may not exist yet;
        // LoadUpdate plays eSTAY when loading ends.
        if( !m_loaded ) {
            return;
        }

        // Sets the speed on the stored clip state, so it stays 1.4 for later plays of attack2 too.
        if( motion == ECharaMotion.eATTACK_2 ) {
            // 多段攻撃のばあい.
            m_anim[CharaModel.scCharaMotionName[(int)ECharaMotion.eATTACK_2]].speed = 1.4f;
		}

		// Only idle and walk have dying versions; other motions play unchanged when dying is true.
		if (dying) {
			if (motion == ECharaMotion.eSTAY) {
				motion = ECharaMotion.eSTAY_DYING;
			} else if (motion == ECharaMotion.eGO) {
				motion = ECharaMotion.eGO_DYING;
			}
		}

        // A fadeTime of 0 switches clips immediately.
        m_anim.CrossFade(scCharaMotionName[(int)motion],fadeTime);
        // With stay, idle (or dying idle) is queued to follow the current clip with a 0.2 second
        // crossfade.
        if( stay ) {
            if (dying) {
                m_anim.CrossFadeQueued( scCharaMotionName[(int)ECharaMotion.eSTAY_DYING] , 0.2f );
            } else {
                m_anim.CrossFadeQueued( scCharaMotionName[(int)ECharaMotion.eSTAY] , 0.2f );
            }
        }
        // Stores the mapped motion, so IsPlaying checks eSTAY_DYING rather than eSTAY when dying
        // turned it.
        m_nowMotion = motion;
    }

    public void SetupBody( int equipId )
    {
        DestroyParts( EParts.eBODY );
        // Clearing helm info with the body makes face and hair attach as if no helm were on until
        // a helm attaches again.
        this.m_helmInfo = null;
        LoadParts( EParts.eBODY, equipId );
    }

    /// <summary>
    /// 肌テクスチャを外部読み込みから、リソースファイルでリンク.
    /// </summary>
    private void SetSkinTexture()
    {
        // Needs both the face's skin info and the body; otherwise nothing changes.
        if( m_skinInfo != null && m_partModel[(int)EParts.eBODY] ) {
            Renderer[] renderers = m_partModel[(int)EParts.eBODY].GetComponentsInChildren<Renderer>();
            foreach( Renderer ren in renderers ) {
                Material[] materials = ren.materials;
                foreach( Material mat in materials ) {
                    // Matches by substring, so any body material whose name contains "skin" gets
                    // the texture; a texture that fails to load leaves the material untouched.
                    if( mat.name.Contains( "skin" ) ) {
                        Texture tex = (Texture)Resources.Load( "Model/Textures/" + m_skinInfo.GetSkinTexName() );
                        if( tex ) {
                            mat.mainTexture = tex;
                        }
                    }
                }
            }
        }
    }

	//=============================================================================
    /*!
     *  @brief  Setup()関数.
     *  @notes  引数で顔、髪を生成.
     */
    //=============================================================================
    public void SetupFace()
    {
        // Face and hair use the character id, not an equipment id.
        DestroyParts( EParts.eFACE );
        LoadParts( EParts.eFACE, m_charaID );
    }

    public void SetupHelm( int equipId )
    {
        DestroyParts( EParts.eHELM );
        this.m_helmInfo = null;
        // With no explicit helm and no default, the with-helm hair flag is cleared and
        // GetAssetPath yields an empty helm path, so nothing loads.
        if( equipId <= 0 ) {
            int useId = GetModelIdOrDefault( m_charaID, equipId, EEquipmentPart.eHEAD );
            if (useId <= 0) {
                // デフォルトヘルムが無いからヘルムは装備できなくするフラグ.
                m_equipedHelm = false;
            }
        }
        // Queued even when the path will be empty; LoadUpdate drops such an entry.
        LoadParts( EParts.eHELM, equipId );
    }
    public void SetupHair()
    {
        DestroyParts( EParts.eHAIR );
        LoadParts( EParts.eHAIR, m_charaID );
    }
    /// <summary>
    /// Every main weapon takes the same route; AttachMainWeapon decides single or paired at attach
    /// time from m_weapon.
    /// </summary>
    public void SetupMainWeapon( int weaponId )
    {
        SetupNormalMainWeapon( weaponId );
    }
    public void DestroyParts( EParts parts )
    {
        // Materials are unregistered before the model is destroyed so the fade and texture lists
        // lose its entries in pairs.
        if( m_partModel[(int)parts] ) {
            UnRegistMaterial( m_partModel[(int)parts] );
            Destroy( m_partModel[(int)parts] );
            m_partModel[(int)parts] = null;
        }
        // Cancels pending work for the part: the in-flight request is dropped and all queued
        // entries for it are removed, so a following LoadParts leaves one entry for the part.
        if( m_partInfo[(int)parts] != null ) {
            // 読み込み途中のパーツなら無効にする.
            if( m_loading == m_partInfo[(int)parts] ) {
                m_loading = null;
            }
            for( int i = m_loadList.Count-1; 0 <= i; i-- ) {
                if( m_loadList[i].ePart == parts ) {
                    m_loadList.RemoveAt( i );
                }
            }
            m_partInfo[(int)parts].iID = 0;
        }
    }

    private void SetupNormalMainWeapon( int weaponId )
    {
        DestroyParts( EParts.eWEAPON_R );
        // A paired weapon also fills the left slot, so it is cleared too; after a single weapon
        // the left slot holds a shield and is kept.
        if( m_bDualWeapon == true ) {
            DestroyParts( EParts.eWEAPON_L );
        }
        LoadParts( EParts.eWEAPON_R, weaponId );
    }

    /// <summary>
    /// A weapon id of 0 or less queues an entry with an empty path, which LoadUpdate drops, leaving
    /// the left hand empty.
    /// </summary>
    public void SetupSubWeapon( int weaponId )
    {
        DestroyParts( EParts.eWEAPON_L );
        LoadParts( EParts.eWEAPON_L, weaponId );
    }

    /// <summary>
    /// 盾表示.
    /// </summary>
    public void DispShield( bool active )
    {
        // Shows or hides whatever sits in the left slot, which is the second piece of a paired
        // weapon when one is equipped.
        if( m_partModel[(int)EParts.eWEAPON_L] ) {
            m_partModel[(int)EParts.eWEAPON_L].SetActive( active );
        }
    }

	//=============================================================================
    /*!
     *  @brief  SetupMotion() 関数.
     *  @notes  モーションを追加生成.
     */
    //=============================================================================
    public void SetupMotion()
    {
        // Also returns while loading; LoadUpdate calls it again after the last part attaches.
        if( !m_loaded ) {
            return;
        }
        // Clips go on the body object; NGUI's AddMissingComponent returns an existing Animation or
        // adds one, so repeated setups reuse it.
        m_anim = NGUITools.AddMissingComponent<Animation>( m_body.gameObject );

        string wpnMotionPath = string.Empty;
        // Picks a clip prefix by weapon type; unlisted types get no prefix. Example: a sword with
        // eATTACK_0 loads "motion/chara/Slash000_attack0" and stores it as "attack0".
        switch( m_weapon ) {
        case EEquipmentType.eSWORD:
        case EEquipmentType.eMACE:      wpnMotionPath =  "Slash000_";    break;
        case EEquipmentType.eKNUKCLE:   wpnMotionPath =    "Blow000_";    break;
        case EEquipmentType.eHAMMER:
        case EEquipmentType.eBLADE:     wpnMotionPath =  "Slash001_";    break;
        case EEquipmentType.eROD:
        case EEquipmentType.eSTAFF:     wpnMotionPath =   "Magic000_";    break;
        case EEquipmentType.eDUALSWORD: wpnMotionPath =    "Dual000_";    break;
        case EEquipmentType.eGUN:       wpnMotionPath =     "Bow000_";    break;
        case EEquipmentType.eBOW:       wpnMotionPath =     "Bow001_";    break;
        case EEquipmentType.eRIFLE:     wpnMotionPath =     "Bow002_";    break;
        case EEquipmentType.eSPEAR:
        case EEquipmentType.eRAPIER:    wpnMotionPath =  "Thrust000_";    break;
        case EEquipmentType.eRANCE:     wpnMotionPath =  "Thrust001_";    break;
        case EEquipmentType.eHARP:      wpnMotionPath =    "Harp000_";    break;
        default:    break;
        }

        // Starts at eSTAY, skipping eNONE and its empty name, and runs through eWINNER.
        for( int i = (int)ECharaMotion.eSTAY; i < (int)ECharaMotion.eNUM; i++ ) {
            string motionAssetPath = "Motions/Character/"+wpnMotionPath+CharaModel.scCharaMotionName[i];
            // Flick clips come from their configured names, not from the weapon prefix.
            if( i == (int)ECharaMotion.eFLICK_L ) {
                // パスが無い場合は読み込まない.
                if( m_flickLeftMotionName == string.Empty ) {
                    continue;
                }
                SetupFlickMotion( BattleCharaParam.EFlickAttackType.eLEFT, m_flickLeftMotionName );
            } else if( i == (int)ECharaMotion.eFLICK_U ) {
                // パスが無い場合は読み込まない.
                if( m_flickUpMotionName == string.Empty ) {
                    continue;
                }
                SetupFlickMotion( BattleCharaParam.EFlickAttackType.eUP,   m_flickUpMotionName );
            } else {
                string path = "motion/chara/" + wpnMotionPath + CharaModel.scCharaMotionName[i];
                // Only the first object of the bundle is used; one that is not an AnimationClip
                // logs a warning.
                AnimationClip anim = AssetBundleManager.Get( path )[0] as AnimationClip;
                if( anim == null ) {
                    Debug.LogWarning( "Motion Not Load : " + motionAssetPath );
                }
                m_anim.AddClip( anim, scCharaMotionName[i] );
            }
        }
    }

	/// <summary>
	/// Menu models replace just the idle and winner clips with Resources versions; change is true
	/// when clips from an earlier setup exist and must be removed first.
	/// </summary>
	public void SetupMenuMotion(bool change)
	{
		if( !m_loaded ) {
            return;
        }
		m_anim = NGUITools.AddMissingComponent<Animation>( m_body.gameObject );

		if (change) {
			AnimationClip clip = m_anim.GetClip(scCharaMotionName[(int)ECharaMotion.eSTAY]);
			if (clip) {
				m_anim.RemoveClip(scCharaMotionName[(int)ECharaMotion.eSTAY]);
			} else {
				Debug.LogWarning( "NotFoundMot" );
			}

			clip = m_anim.GetClip(scCharaMotionName[(int)ECharaMotion.eWINNER]);
			if (clip) {
				m_anim.RemoveClip(scCharaMotionName[(int)ECharaMotion.eWINNER]);
			} else {
				Debug.LogWarning( "NotFoundMot" );
			}
		}
		
		string wpnMotionPath = string.Empty;
		switch (m_weapon) {
		case EEquipmentType.eSWORD:
		case EEquipmentType.eMACE:      wpnMotionPath =  "Slash000_";    break;
		case EEquipmentType.eKNUKCLE:   wpnMotionPath =    "Blow000_";    break;
		case EEquipmentType.eHAMMER:
		case EEquipmentType.eBLADE:     wpnMotionPath =  "Slash001_";    break;
		case EEquipmentType.eROD:
		case EEquipmentType.eSTAFF:     wpnMotionPath =   "Magic000_";    break;
		case EEquipmentType.eDUALSWORD: wpnMotionPath =    "Dual000_";    break;
		case EEquipmentType.eGUN:       wpnMotionPath =     "Bow000_";    break;
		case EEquipmentType.eBOW:       wpnMotionPath =     "Bow001_";    break;
		case EEquipmentType.eRIFLE:     wpnMotionPath =     "Bow002_";    break;
		case EEquipmentType.eSPEAR:
		case EEquipmentType.eRAPIER:    wpnMotionPath =  "Thrust000_";    break;
		case EEquipmentType.eRANCE:     wpnMotionPath =  "Thrust001_";    break;
		case EEquipmentType.eHARP:      wpnMotionPath =    "Harp000_";    break;
		default:    break;
		}
		
		// For a sword, idle loads "Motions/Menu/Slash000_stay0" from Resources under the name
		// "stay0", so SetMotion(eSTAY) plays the menu clip.
		string motionAssetPath = "Motions/Menu/"+wpnMotionPath+CharaModel.scCharaMotionName[(int)ECharaMotion.eSTAY];
		AnimationClip menuClip = (AnimationClip)Resources.Load(motionAssetPath);
		if( menuClip == null ) {
			Debug.LogWarning( "Motion Not Load : " + motionAssetPath );
		}
		m_anim.AddClip(menuClip, scCharaMotionName[(int)ECharaMotion.eSTAY] );
		
		motionAssetPath = "Motions/Menu/"+wpnMotionPath+CharaModel.scCharaMotionName[(int)ECharaMotion.eWINNER];
		menuClip = (AnimationClip)Resources.Load(motionAssetPath);
		if( menuClip == null ) {
			Debug.LogWarning( "Motion Not Load : " + motionAssetPath );
		}
		m_anim.AddClip(menuClip, scCharaMotionName[(int)ECharaMotion.eWINNER] );
	}

    /// <summary>
    /// フリック攻撃. 
    /// </summary>
    public void SetupFlickMotion( BattleCharaParam.EFlickAttackType type, string path )
    {
        // The configured name is a path under motion/chara/; eUP fills the eFLICK_U clip name and
        // any other type the eFLICK_L one.
        string motionAssetPath = "motion/chara/" + path;
        AnimationClip anim = AssetBundleManager.Get( motionAssetPath )[0] as AnimationClip;
        if( anim == null ) {
		    Debug.LogWarning( "Motion Not Load : " + path );
        }
        if( type == BattleCharaParam.EFlickAttackType.eUP ) {
            m_anim.AddClip( anim, scCharaMotionName[(int)ECharaMotion.eFLICK_U] );
            m_bFlickUpMotion = true;
        } else {
            m_anim.AddClip( anim, scCharaMotionName[(int)ECharaMotion.eFLICK_L] );
            m_bFlickLeftMotion = true;
        }
    }

    /// <summary>
    /// Set before CreateChara, since LoadParts and LoadUpdate build face, hair, body and default
    /// lookups from this id.
    /// </summary>
    public void SetCharaID( int id )
    {
        m_charaID = id;
    }

    public void SetWeapon( EEquipmentType weapon )
    {
        m_weapon = weapon;
    }
    public EEquipmentType GetWeapon()
    {
        return m_weapon;
    }

    //=============================================================================
    /*!
     *  @brief  IsPlaying()関数.
     *  @notes  現在のモーションが再生中か.
     */
    //=============================================================================
    public bool IsPlaying()
    {
        // Checks the clip for the stored m_nowMotion, which is the dying variant when SetMotion
        // switched to one.
        if( m_anim.IsPlaying( scCharaMotionName[(int)m_nowMotion] ) ) {
            return true;
        }
        return false;
    }

    //=============================================================================
    /*!
     *  @brief  SetDirection()関数.
     *  @notes   向き設定.
     */
    //=============================================================================
    public void SetDirection( BattleCharacter.EDir dir )
    {
        // eLEFT keeps the default orientation; every other direction turns the whole model -90
        // degrees about Y.
        if( dir == BattleCharacter.EDir.eLEFT ) {
            Quaternion rot = Quaternion.Euler( Vector3.zero );
            this.gameObject.transform.localRotation = rot;
        } else {
            Quaternion rot = Quaternion.Euler( new Vector3( 0.0f, -90.0f, 0.0f ) );
            this.gameObject.transform.localRotation = rot;
        }
    }

    //=============================================================================
    /*!
     *  @brief  FadeUpdate()関数.
     *  @notes  更新関数にコールされ、フェード管理をします.
     */
    //=============================================================================
    void FadeUpdate()
    {
        if( m_fadeType != EFade.eNONE ) {
            // The delay is counted first; since the test is <=, even a delay of 0 spends the first
            // frame here before any color changes.
            if( m_delayTime >= 0.0f && m_currentDelayTime <= m_delayTime ) {
                m_currentDelayTime += Time.deltaTime;
                return;
            }
            m_currentTime += Time.deltaTime;
            switch( m_fadeType ) {
            case EFade.eIN:
                if( m_bFade == true ) {
                    // Color.Lerp clamps t to 0..1, so once m_currentTime reaches m_fadeTime the
                    // color equals m_defaultColor exactly and the equality test ends the fade.
                    Color color = Color.Lerp( m_targetColor, m_defaultColor, m_currentTime / m_fadeTime );
                    foreach( Material mat in m_material ) {
                        if( mat ) mat.SetColor( "_Color", color );
                    }
                    // 同じになったら.
                    if( color == m_defaultColor ) {
                        m_fadeType = EFade.eNONE;
                        m_bFade = false;
                    }
                } else {
                    // Without an earlier fade-out m_bFade is false and no color is written.
                    m_bFade = false;
                }
                break;
            case EFade.eOUT:
                // Marks the materials as darkened, which later lets a fade-in run.
                m_bFade = true;
                // Example with FadeOut(0.5): 0.25 s after the delay t is 0.5 and each channel is 1
                // + (0.4 - 1) * 0.5 = 0.7. A fadeTime of 0 makes t positive infinity once time has
                // passed, which Lerp clamps to 1, so the fade ends on its first colored frame.
                Color fadeColor = Color.Lerp( m_defaultColor, m_targetColor, m_currentTime / m_fadeTime );
                foreach( Material mat in m_material ) {
                    if( mat ) mat.SetColor( "_Color", fadeColor );
                }
                // 同じになったら.
                if( fadeColor == m_targetColor ) {
                    m_fadeType = EFade.eNONE;
                }
                break;
            }
        }
    }

    //=============================================================================
    /*!
     *  @brief  FadeOut()関数.
     *  @param  fadeTime [in]   フェードアウトする秒数.
     *  @paran  delay    [in]   遅延時間
     */
    //=============================================================================
    public void FadeOut( float fadeTime, float delay = 0.0f )
    {
        m_fadeTime         = fadeTime;
        m_delayTime        = delay;
        m_currentTime      = 0.0f;
        m_currentDelayTime = 0.0f;
        m_fadeType         = EFade.eOUT;
        // Restarts the darken state; FadeUpdate sets m_bFade true on its first colored frame.
        m_bFade            = false;
    }

    //=============================================================================
    /*!
     *  @brief  FadeIn()関数.
     *  @param  fadeTime [in]  フェードインする秒数.
     *  @param  delay               遅延時間
     */
    //=============================================================================
    public void FadeIn( float fadeTime, float delay = 0.0f )
    {
        // Leaves m_bFade as the last fade-out left it, which decides whether this fade-in writes
        // colors.
        m_fadeTime         = fadeTime;
        m_delayTime        = delay;
        m_currentTime      = 0.0f;
        m_currentDelayTime = 0.0f;
        m_fadeType         = EFade.eIN;
    }


    //=============================================================================
    /*!
     *  @mainterial
     *  @brief  マテリアルリスト作成.
     *  @notes  透明度を調整するマテリアル管理リストを作ります.
     */
    //=============================================================================
    private void RegistMaterial( GameObject obj )
    {
        if( obj ) {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach( Renderer ren in renderers ) {
                Material[] materials = ren.materials;
                foreach( Material mat in materials ) {
                    // Each material is added once, and its original main texture is recorded at
                    // the same moment, keeping index i of both lists on the same material.
                    if( !m_material.Contains( mat ) ) {
                        m_material.Add( mat );
                        // Every registered material is switched to this shader and reset to white
                        // _Color before any fade runs.
                        mat.shader = Shader.Find( "NP/TextureNoLightAdditive" );
                        mat.SetColor( "_Color", Color.white );
                         m_textureList.Add( mat.mainTexture );     // テクスチャ記憶.
                    }
                }
            }
        }
    }

    /// <summary>
    /// 武器のマテリアル設定.
    /// </summary>
    private void SettingWeaponMaterial( GameObject obj )
    {
        if( obj ) {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach( Renderer ren in renderers ) {
                Material[] materials = ren.materials;
                foreach( Material mat in materials ) {
                    // Records weapon materials and their current main textures in matching order
                    // for SetWeaponBreakTexture.
                    if( !m_weaponMaterial.Contains( mat ) ) {
                        m_weaponMaterial.Add( mat );
                        m_weaponTextureList.Add( mat.mainTexture );     // テクスチャ記憶.
                    }
                }
            }
        }
    }

    // 原因不明のエラー落ち回避していたけど、リスト化したため引数で指定.
    private void UnRegistMaterial( GameObject obj )
    {
        if( obj ) {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach( Renderer ren in renderers ) {
                Material[] materials = ren.materials;
                foreach( Material mat in materials ) {
                    // Removing the same index from both lists keeps them paired for
                    // SetRockTexture.
                    int idx = m_material.IndexOf( mat );
                    if( idx >= 0 ) {
                        m_material.RemoveAt( idx );
                        m_textureList.RemoveAt( idx );
                    }
                }
            }
        }
    }

    public void SetShake( float time )
    {
        // m_shake comes from GetComponent in Init.
        m_shake.SetShake( time );
    }

    public void SetRockTexture(bool active)
    {
        // true puts the rock texture on every registered material, weapons included; false
        // restores each from the texture recorded at its index.
        if( active == true ) {
            for( int i = 0; i < m_material.Count; i++ ) {
                m_material[i].mainTexture = m_rockTexture;
            }
        } else {
            for( int i = 0; i < m_material.Count; i++ ) {
                m_material[i].mainTexture = m_textureList[i];
            }
        }
    }

    public void SetWeaponBreakTexture( bool active )
    {
        // Works like SetRockTexture but over weapon materials only.
        if( active == true ) {
            for( int i = 0; i < m_weaponMaterial.Count; i++ ) {
                m_weaponMaterial[i].mainTexture = m_breakTexture;
            }
        } else {
            for( int i = 0; i < m_weaponMaterial.Count; i++ ) {
                m_weaponMaterial[i].mainTexture = m_weaponTextureList[i];
            }
        }
    }

    /// <summary>
    /// モーション再生を一時停止.
    /// </summary>
    public void MotionPause( bool active )
    {
        // true stops all clips on the Animation.
        if( active == true ) {
            m_anim.Stop();
        } else {
        }
    }

    /// <summary>
    /// Instance form of the default lookup, using this model's character id.
    /// </summary>
    public int GetModelIdOrDefault( int id, EEquipmentPart part ) { return GetModelIdOrDefault(m_charaID, id, part); }
}

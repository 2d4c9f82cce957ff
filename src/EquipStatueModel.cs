/*
 * Builds a character preview from separately loaded part assets (body, face, hair, helm, right and
 * left weapon), hangs each part on a bone of the body, and drives its menu motions, a color fade
 * and a rock-texture swap. The public Setup methods and ChangeEquip destroy the old part and queue
 * a request through LoadParts. Each frame LoadUpdate requests one queued asset at a time from
 * AssetBundleManager and, once it is loaded, calls the matching Attach method. Queue order
 * matters: the body must attach before parts that parent to its head and hand transforms. Every
 * attached material is tracked in m_material, with its original texture at the same index in
 * m_textureList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipStatueModel : MonoBehaviour {
	/// <summary>
	/// One queued load request. bLoad stays false from LoadParts until LoadUpdate and the matching
	/// Attach method handle the loaded asset.
	/// </summary>
	private class SAssetPartsInfo {
		public EParts ePart;
		public int iID;
		public string sAssetPath;
		public bool bLoad;
		public bool bCancel;			// キャンセルフラグ

		public SAssetPartsInfo() {
			ePart 		= EParts.eBODY;
			iID			= -1;
			sAssetPath	= string.Empty;
			bLoad		= true;	// 初期値true
			bCancel       = false;	// 初期値false
		}
	}

	public enum EFade : int {
		eNONE = 0,
		eIN,
		eOUT,
	};

	/// <summary>
	/// Each value indexes scCharaMotionName, so the two must stay in the same order. eNONE maps to
	/// an empty name, and eNUM has no entry.
	/// </summary>
	public enum ECharaMotion {
		eNONE = 0,
		eSTAY,
		eSTAY_DYING,
		eGO,
		eGO_DYING,
		eRUN,
		eDAMAGE,
		eDAUNTED,
		eDOWN,
		eATTACK_0,
		eATTACK_1,
		eATTACK_2,
		eFLICK_L,
		eFLICK_U,
		eJUMP,
		eSKILL_0,
		eSKILL_1,
		eWINNER,
		eNUM,
	};
	public static string[] scCharaMotionName = {	string.Empty,
													"stay0",
													"stay1",
													"go",
													"go1",
													"run",
													"damage",
													"daunted",
													"down",
													"attack0",
													"attack1",
													"attack2",
													"attack_l",
													"attack_u",
													"jump",
													"skill0",
													"skill1",
													"winner",
												};

	/// <summary>
	/// Values index m_partModel and m_partInfo. eWEAPON_L must directly follow eWEAPON_R because
	/// AttachDualWeapon writes slot eWEAPON_R + i.
	/// </summary>
	public enum EParts{
		eBODY = 0,	//!< 胴体
		eFACE,		//!< 顔
		eHAIR,		//!< 髪の毛.
		eHELM,		//!< ヘルム
		eWEAPON_R,	//!< 武器 右
		eWEAPON_L,	//!< 武器 左
		eNUM,
	};

	public int CharaID
	{
		get { return m_charaID; }
	}

	/// <summary>
	/// Runs only once, guarded by m_bInit, so Awake, CreateChara and ChangeEquip can all call it.
	/// Every slot gets a default entry (iID -1, bLoad true). The static rock texture is loaded once
	/// and then shared by all instances. The root starts inactive, so half-attached parts stay
	/// hidden until loading ends.
	/// </summary>
	public void Init()
	{
		if (!m_bInit) {
			m_partModel = new GameObject[(int)EParts.eNUM];
			m_material = new List<Material>();
			m_textureList = new List<Texture>();
			m_shake = gameObject.GetComponent<BattleModelShake>();
			for (int i = 0; i < m_partInfo.Length; i++) {
				m_partInfo[i] = new SAssetPartsInfo();
			}

			if (m_rockTexture == null) {
				m_rockTexture 	= Resources.Load("Battle/rock") as Texture;
			}

			m_root = new GameObject("root");
			m_root.transform.parent = gameObject.transform;
			m_root.transform.localPosition = Vector3.zero;
			m_root.transform.localScale = Vector3.one;
			m_root.transform.localRotation = Quaternion.identity;
			m_root.SetActive(false);

			m_bInit = true;
		}
	}

	// Use this for initialization
	void Awake () {
		Init();
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Debug path: with dbgMotionChk set, changing m_reqMotion from outside plays that motion
		// once it differs from the current motion.
		if (dbgMotionChk) {
			// モーションの変更リクエストがあった
			if(m_nowMotion != m_reqMotion && m_reqMotion != EquipStatueModel.ECharaMotion.eNONE) {
				SetMotion(m_reqMotion);
			}
		}

		FadeUpdate();
		LoadUpdate();
	}

	// 表示レイヤーを変更
	public void SetLayer(int layer)
	{
		// The layer is stored because LoadUpdate applies it again to parts that attach later.
		m_layer = layer;
		Util.SetLayerRecursively(gameObject, layer);
	}

	// id をそのまま返す.
	public static int GetModelIdOrDefault(int chara, int id, EEquipmentPart part){
		return id;
	}

	// パスの取得
	public static string GetAssetPath( int chara, EParts part, int id, CharaHelmInfo helm, bool useHelm = false)
	{
		string path = string.Empty;
		switch ( part ){
		case EParts.eFACE:
			path = "model/chara/Ch_face" + string.Format( "{0:D4}", chara );
			string options = "_00";
			if ( useHelm ){
				options = "_01";
			}
			path += options;
			break;

		case EParts.eHAIR:
			// A hair path is empty under a no-face helm, so hair is skipped in that case.
			if ( null != helm && helm.GetHelmType()== CharaHelmInfo.EHelmType.eNO_FACE ){
				return string.Empty;
			}
			path = "model/chara/Ch_hair" + string.Format( "{0:D4}", chara );
			if ( useHelm ){
				path += "_01";
			}else{
				path += "_00";
			}
			break;

		case EParts.eWEAPON_R:
			int weaponModelId = GetModelIdOrDefault(chara, id, EEquipmentPart.eMAIN_WEAPON);
			path = string.Format("model/weapon/weapon{0:D5}", weaponModelId );
			// Ids of 10000000 or more select the "m_" asset with the offset removed. For example,
			// 10000123 gives "model/weapon/m_weapon00123". This case has no check for a zero id,
			// so id 0 gives "weapon00000".
			if ( weaponModelId >= 10000000 ){
				path = string.Format("model/weapon/m_weapon{0:D5}", weaponModelId - 10000000 );
			}
			break;

		case EParts.eWEAPON_L:
			// A shield id of zero or less means no shield, so an empty path is returned.
			if ( 0 >= id ){
				return path;
			}
			path = string.Format("model/shield/shield{0:D5}", id );
			if ( id >= 10000000 ){
				id -= 10000000;
				path = string.Format("model/shield/m_shield{0:D5}", id );
			}
			break;

		case EParts.eHELM:
			if ( id <= 0 ){
				return path;
			}
			if ( id >= 10000000 ){
				id -= 10000000;
				path = "model/helm/" + string.Format( "m_helm{0:D5}", id );
			}else{
				path = "model/helm/" + string.Format( "helm{0:D5}", id );
			}
			break;

		case EParts.eBODY:
			path = "model/body/body" + string.Format( "{0:D5}", id );
			// Body id 0 means the bare character body. id becomes chara, so the later check for
			// 10000000 or more tests the character number. For example, chara 3 gives
			// "model/chara/Ch_body0003".
			if ( id == 0 ){
				id = chara;
				path = "model/chara/Ch_body" + string.Format( "{0:D4}", id );
			}
			if ( id >= 10000000 ){
				path = string.Format( "model/body/m_body{0:D5}", id - 10000000 );
			}
			break;

		default:
			break;
		}

		return path;
	}

	/// <summary>
	/// Replaces the slot's request and appends it to the queue. It also clears m_loaded and hides
	/// the root, so any part change hides the whole model until the queue is empty. The path set
	/// here is recomputed at 289, because a helm attached in between changes the face and hair
	/// paths.
	/// </summary>
	private void LoadParts( EParts part, int id )
	{
		SAssetPartsInfo addInfo		= new SAssetPartsInfo();
		addInfo.iID					= id;
		addInfo.ePart				= part;
		addInfo.sAssetPath			= GetAssetPath( m_charaID, part, id, m_helmInfo, m_equipedHelm );
		addInfo.bLoad				= false;
		m_partInfo[(int)part]		= addInfo;

		m_loadList.Add( addInfo );
		m_loaded = false;
		m_root.SetActive(false);
	}

	private void LoadUpdate()
	{
		if (m_loaded) {
			return;
		}

		if (0 >= m_loadList.Count) {
			m_loaded = true;
			return;
		}

		// Only one asset is in flight at a time. Work continues only when nothing is pending or
		// the pending asset has finished loading.
		if (m_loading == null || AssetBundleManager.IsLoad(m_loading.sAssetPath))
		{
			if ( m_loading != null ){
				m_loading.bLoad	= true;

				switch(m_loading.ePart){
				case EParts.eBODY:
					AttachBody();
					break;
				case EParts.eHELM:
					AttachHelm();
					break;
				case EParts.eFACE:
					AttachFace();
					break;
				case EParts.eHAIR:
					AttachHair();
					break;
				case EParts.eWEAPON_R:
					AttachMainWeapon();
					break;
				case EParts.eWEAPON_L:
					AttachSubWeapon();
					break;
				}
				// Removes the head entry, on the premise that m_loading is still first in the
				// list. DestroyParts clears m_loading when it removes that entry.
				m_loadList.RemoveAt( 0 );
				m_loading = null;
			}

			// Takes queue entries until one has a non-empty path. Entries with empty paths are
			// discarded without a load request.
			while ( m_loading == null ){
				if (0 >= m_loadList.Count)
				{
					// Loading is done. The root is shown, the stored layer is reapplied, and the
					// motion clips are set up. m_loaded must already be true, because SetupMotion
					// and SetMotion return early otherwise. Sample applies the stay pose and Stop
					// freezes it there.
					m_loaded = true;
					m_root.SetActive(true);
					Util.SetLayerRecursively(gameObject, m_layer);
					SetupMotion();

					SetMotion(ECharaMotion.eSTAY);
					m_anim.Sample();
					MotionPause(true);

					break;
				}
				m_loading = m_loadList[0];
				m_loading.sAssetPath = GetAssetPath( m_charaID,m_loading.ePart, m_loading.iID, m_helmInfo, m_equipedHelm );
				if ( !string.IsNullOrEmpty( m_loading.sAssetPath ) ){
					AssetBundleManager.Load( m_loading.sAssetPath, null );
					break;
				}else{
					m_loading = null;
					m_loadList.RemoveAt( 0 );
				}
			}
		}
	}

	/// <summary>
	/// Queues a sword-holding bare body and a face. SetupHelm(0) only removes the helm. SetupMotion
	/// and SetMotion return at once here, because LoadParts has cleared m_loaded, so the motions
	/// take effect when LoadUpdate finishes.
	/// </summary>
	public void CreateChara()
	{
		Init();
		SetWeapon(EEquipmentType.eSWORD);
		SetupBody(0);
		SetupHelm(0);
		SetupFace();

		SetupMotion();
		SetMotion(ECharaMotion.eSTAY);
	}

	// 体をアタッチ
	private void AttachBody()
	{
		m_partInfo[(int)EParts.eBODY].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eBODY].sAssetPath );
		m_partModel[(int)EParts.eBODY] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eBODY]);
		m_body = m_partModel[ (int)EParts.eBODY ];

		m_partModel[(int)EParts.eBODY].transform.parent = m_root.transform;
		m_partModel[(int)EParts.eBODY].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eBODY].transform.localScale = Vector3.one;
		m_partModel[(int)EParts.eBODY].transform.localRotation = Quaternion.identity;

		// skeltonの取得用.
		Transform[] skeltons = m_body.GetComponentsInChildren<Transform>(true);
		foreach (Transform trans in skeltons) {
			if (trans.name == "head_d") {
				m_headTrans = trans;
			} else if (trans.name == "r_hand_d") {
				m_rightHandTrans = trans;
			} else if (trans.name == "l_hand_d") {
				m_leftHandTrans = trans;
			} else {
			}
		}
	}

	// 頭をアタッチ
	private void AttachHelm()
	{
		m_partInfo[(int)EParts.eHELM].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eHELM].sAssetPath );
		m_partModel[(int)EParts.eHELM] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eHELM]);

		m_partModel[(int)EParts.eHELM].transform.parent = m_headTrans;
		m_partModel[(int)EParts.eHELM].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eHELM].transform.localScale = Vector3.one;
		m_partModel[(int)EParts.eHELM].transform.localRotation = Quaternion.identity;

		m_helmInfo = m_partModel[(int)EParts.eHELM].GetComponent<CharaHelmInfo>();
		if ( null == m_helmInfo ){
			Debug.LogWarning("Not HelmInfo : " + m_partInfo[(int)EParts.eHELM].sAssetPath );
		}

		// This flag makes GetAssetPath choose the "_01" face and hair variants. A full-face helm
		// clears it, and a helm without CharaHelmInfo leaves it true.
		m_equipedHelm = true;
		if ( m_helmInfo && ( m_helmInfo.GetHelmType() == CharaHelmInfo.EHelmType.eFULL_FACE ) ){
			m_equipedHelm = false;
		}
	}

	// 顔をアタッチ
	private void AttachFace()
	{
		m_partInfo[(int)EParts.eFACE].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eFACE].sAssetPath );
		string texName =  "Character/Chara/Ch_face" + string.Format( "{0:D4}", m_charaID );
		// 顔無しへルムならここでは作らない.
		if ( m_helmInfo && ( m_helmInfo.GetHelmType() == CharaHelmInfo.EHelmType.eNO_FACE ) ){
			return;
		}

		m_partModel[(int)EParts.eFACE] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eFACE]);
		m_partModel[(int)EParts.eFACE].transform.parent = m_headTrans;
		m_partModel[(int)EParts.eFACE].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eFACE].transform.localScale = Vector3.one;
		m_partModel[(int)EParts.eFACE].transform.localRotation = Quaternion.identity;

		// スキンコンポーネントの取得.
		m_skinInfo = m_partModel[(int)EParts.eFACE].GetComponent<CharaSkinInfo>();

		// メイン以外のマテリアルで
		// スキン部分のみ素体用のマテリアルを適用
		SetSkinTexture();
	}

	// 髪をアタッチ
	private void AttachHair()
	{
		m_partInfo[(int)EParts.eHAIR].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eHAIR].sAssetPath );
		m_partModel[(int)EParts.eHAIR] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eHAIR]);

		m_partModel[(int)EParts.eHAIR].transform.parent = m_headTrans;
		m_partModel[(int)EParts.eHAIR].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eHAIR].transform.localScale = Vector3.one;
		m_partModel[(int)EParts.eHAIR].transform.localRotation = Quaternion.identity;
	}

	// メイン武器をアタッチ
	private void AttachMainWeapon()
	{
		// Dual swords and knuckles come as one asset holding both hands' pieces. Every other type
		// is a single right-hand model.
		switch (m_weapon){
			case EEquipmentType.eDUALSWORD:
			case EEquipmentType.eKNUKCLE:
				AttachDualWeapon();
				break;

			default:
				AttachNormalWeapon();
				break;
		}
	}

	private void AttachNormalWeapon()
	{
		m_partInfo[(int)EParts.eWEAPON_R].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_R].sAssetPath );
		m_partModel[(int)EParts.eWEAPON_R] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eWEAPON_R]);

		m_partModel[(int)EParts.eWEAPON_R].transform.parent = m_rightHandTrans;
		m_partModel[(int)EParts.eWEAPON_R].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eWEAPON_R].transform.localScale = Vector3.one;
		Quaternion quatR = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		m_partModel[(int)EParts.eWEAPON_R].transform.localRotation = quatR;
		m_bDualWeapon = false;
	}

	private void AttachDualWeapon()
	{
		m_partInfo[(int)EParts.eWEAPON_R].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_R].sAssetPath );
		GameObject main = (GameObject)Instantiate(objs[0]);
		Vector3 rotation = new Vector3(0f, 0f, 0f);

		if ( m_weapon == EEquipmentType.eDUALSWORD) {
			rotation = new Vector3(0f, 0f, 0f);
		}

		GameObject[] models = new GameObject[2];
		// Looks for a child named "l_hand_d", then "l_hand_d_w". The piece found goes into slot
		// eWEAPON_R on m_rightHandTrans, and the r_hand piece goes into eWEAPON_L on
		// m_leftHandTrans.
		Transform trans = main.transform.FindChild("l_hand_d");
		if ( trans ){
			models[0] = trans.gameObject;
		}else{
			trans = main.transform.FindChild("l_hand_d_w");
			models[0] = trans.gameObject;
		}

		trans = main.transform.FindChild("r_hand_d");
		if ( trans ){
			models[1] = trans.gameObject;
		}else{
			trans = main.transform.FindChild("r_hand_d_w");
			models[1] = trans.gameObject;
		}

		Transform [] transforms = new Transform[2];
		transforms[0] = m_rightHandTrans;
		transforms[1] = m_leftHandTrans;

		for (int i = 0; i < 2; i++){
			m_partModel[(int)EParts.eWEAPON_R+i]= models[i];
			RegistMaterial(m_partModel[(int)EParts.eWEAPON_R+i]);

			m_partModel[(int)EParts.eWEAPON_R+i].transform.parent = transforms[i];
			m_partModel[(int)EParts.eWEAPON_R+i].transform.localPosition = Vector3.zero;
			m_partModel[(int)EParts.eWEAPON_R+i].transform.localScale = Vector3.one;
			Quaternion quatR = Quaternion.Euler(rotation);
			m_partModel[(int)EParts.eWEAPON_R+i].transform.localRotation = quatR;
		}
		// The pieces were moved under the hands beforehand, so destroying the container leaves
		// them in place.
		Destroy(main);
		// Marks that the left slot holds half of this weapon, so the next main-weapon setup also
		// clears that slot.
		m_bDualWeapon = true;
	}

	private void AttachSubWeapon()
	{
		m_partInfo[(int)EParts.eWEAPON_L].bLoad = true;

		UnityEngine.Object[] objs = AssetBundleManager.Get( m_partInfo[(int)EParts.eWEAPON_L].sAssetPath );
		m_partModel[(int)EParts.eWEAPON_L] = (GameObject)Instantiate(objs[0]);
		RegistMaterial(m_partModel[(int)EParts.eWEAPON_L]);

		m_partModel[(int)EParts.eWEAPON_L].transform.parent = m_leftHandTrans;
		m_partModel[(int)EParts.eWEAPON_L].transform.localPosition = Vector3.zero;
		m_partModel[(int)EParts.eWEAPON_L].transform.localScale = Vector3.one;
		m_partModel[(int)EParts.eWEAPON_L].transform.localRotation = Quaternion.identity;
	}

	public void SetMotion(ECharaMotion motion, bool stay = false, float fadeTime = 0f, bool dying = false)
	{
		// Motion requests are ignored until the whole queue has been attached.
		if(!m_loaded) {
			return;
		}
		if ( ECharaMotion.eATTACK_2 == motion ){
			m_anim[scCharaMotionName[(int)ECharaMotion.eATTACK_2]].speed = 1.4f;
		}

		// While dying, stay and go are swapped for their dying variants. m_nowMotion records the
		// swapped motion.
		if ( dying ){
			if( motion == ECharaMotion.eSTAY ) {
				motion = ECharaMotion.eSTAY_DYING;
			}else if( motion == ECharaMotion.eGO ) {
				motion = ECharaMotion.eGO_DYING;
			}
		}

		m_anim.CrossFade(scCharaMotionName[(int)motion], fadeTime);
		// With stay set, the idle motion is queued after this one with a 0.2 second crossfade.
		if(stay) {
			//待機モーション
			if( dying ) {
				m_anim.CrossFadeQueued(scCharaMotionName[(int)ECharaMotion.eSTAY_DYING], 0.2f);
			} else {
				m_anim.CrossFadeQueued(scCharaMotionName[(int)ECharaMotion.eSTAY], 0.2f);
			}
		}
		m_nowMotion = motion;
	}

	// 体設定.
	public void SetupBody(int equipId)
	{
		DestroyParts( EParts.eBODY );
		// Clearing the helm info stops GetAssetPath from applying helm rules to face and hair
		// until a new helm attaches.
		m_helmInfo = null;

		LoadParts( EParts.eBODY, equipId);
	}

	private void SetSkinTexture()
	{
		if ( m_partModel[0] ){

			Renderer[] rens = m_partModel[0].GetComponentsInChildren<Renderer>(true);
			foreach( Renderer ren in rens ){
				Material[] mats = ren.materials;
				foreach( Material mat in mats ){
					// Only materials whose name contains "skin" get the texture shared by all
					// characters. It is loaded from Resources for each match.
					if ( mat.name.Contains( "skin" ) ){
						Texture tex = Resources.Load("Model/Textures/Ch_body0000" ) as Texture;	//全キャラ共通.
						if ( tex ){
							mat.mainTexture = tex;
						}
					}
				}
			}
		}
	}

	// 顔設定.
	public void SetupFace()
	{
		DestroyParts( EParts.eFACE );
		// GetAssetPath ignores the id for faces and builds the path from m_charaID instead.
		LoadParts(EParts.eFACE, m_charaID 
		          );
	}

	// 頭設定
	public void SetupHelm(int equipId)
	{
		DestroyParts( EParts.eHELM );
		m_helmInfo = null;
		// An id of zero or less only removes the current helm.
		if ( equipId <= 0 ){
			return;
		}

		LoadParts( EParts.eHELM, equipId );
	}

	// 髪設定.
	public void SetupHair()
	{
		DestroyParts( EParts.eHAIR );
		LoadParts( EParts.eHAIR, m_charaID );
	}

	// メイン武器設定.
	public void SetupMainWeapon(int weaponId)
	{
		SetupNormalMainWeapon(weaponId);
	}

	// パーツ削除.
	public void DestroyParts( EParts parts )
	{
		// Materials are unregistered before the model is destroyed, so fades and texture swaps
		// stop touching them.
		if( m_partModel[(int)parts] ) {
			UnRegistMaterial( m_partModel[(int)parts] );
			Destroy( m_partModel[(int)parts] );
			m_partModel[(int)parts] = null;
		}

		// Cancels this slot's pending request, including one in flight, by removing its entries
		// from the queue. The loop runs backward so removals do not skip entries.
		if ( m_partInfo[(int)parts] != null ){
			if ( m_loading == m_partInfo[(int)parts] ){
				m_loading = null;
			}
			for ( int i = ( m_loadList.Count - 1 ) ; i >= 0 ; i-- ){
				if ( m_loadList[i].ePart == parts){
					m_loadList.RemoveAt(i);
				}
			}
			m_partInfo[(int)parts].iID = 0;
		}
	}

	// ノーマル武器.
	private void SetupNormalMainWeapon(int weaponId)
	{
		DestroyParts( EParts.eWEAPON_R );
		// After a dual weapon, the left slot holds the weapon's other half, so it is removed as
		// well.
		if ( m_bDualWeapon ){
			DestroyParts( EParts.eWEAPON_L );
		}

		LoadParts( EParts.eWEAPON_R, weaponId);
	}

	// サブ武器.
	public void SetupSubWeapon(int weaponId)
	{
		DestroyParts( EParts.eWEAPON_L );

		LoadParts( EParts.eWEAPON_L, weaponId );
	}

	// シールド表示.
	public void DispShield( bool active )
	{
		if ( m_partModel[(int)EParts.eWEAPON_L] ){
			m_partModel[(int)EParts.eWEAPON_L].SetActive( active );
		}
	}

	// モーションセットアップ.
	public void SetupMotion()
	{
		// Needs a finished load, because the Animation component goes on m_body.
		if (!m_loaded) {
			return;
		}
		m_anim = NGUITools.AddMissingComponent<Animation>( m_body.gameObject );

		string head = string.Empty;

		// Picks the clip name prefix for the weapon type. With a sword, the stay clip is
		// "Motions/Menu/Slash000_stay0". Types not listed use no prefix.
		switch (m_weapon){
		case EEquipmentType.eSWORD:
		case EEquipmentType.eMACE:
			head = "Slash000_";
			break;
		case EEquipmentType.eKNUKCLE:
			head = "Blow000_";
			break;
		case EEquipmentType.eHAMMER:
		case EEquipmentType.eBLADE:
			head = "Slash001_";
			break;
        case EEquipmentType.eROD:
		case EEquipmentType.eSTAFF:
			head = "Magic000_";
			break;
		case EEquipmentType.eDUALSWORD:
			head = "Dual000_";
			break;
		case EEquipmentType.eGUN:
            head = "Bow000_";
            break;
		case EEquipmentType.eBOW:
			head = "Bow001_";
			break;
		case EEquipmentType.eRIFLE:
			head = "Bow002_";
			break;
		case EEquipmentType.eSPEAR:
        case EEquipmentType.eRAPIER:
            head = "Thrust000_";
            break;
		case EEquipmentType.eRANCE:
			head = "Thrust001_";
			break;
		case EEquipmentType.eHARP:
			head = "Harp000_";
			break;
		default:
			break;
		}

		string name = "Motions/Menu/" + head + scCharaMotionName[(int)ECharaMotion.eSTAY];
		AnimationClip clip = Resources.Load( name ) as AnimationClip;
		// A missing clip only logs a warning, and the null result is still passed to AddClip.
		if( clip == null ) {
			Debug.LogWarning("Motion Not Load : " + name);
		}
		m_anim.AddClip( clip, scCharaMotionName[(int)(ECharaMotion.eSTAY)]);

		name = "Motions/Menu/" + head + scCharaMotionName[(int)(ECharaMotion.eWINNER)];
		clip = Resources.Load( name ) as AnimationClip;
		if( clip == null ) {
			Debug.LogWarning("Motion Not Load : " + name);
		}
		m_anim.AddClip( clip, scCharaMotionName[(int)(ECharaMotion.eWINNER)]);
	}

	public void SetCharaID( int id ){
		m_charaID = id;
	}

	public void SetWeapon(EEquipmentType weapon)
	{
		m_weapon = weapon;
	}

	public EEquipmentType GetWeapon()
	{
		return m_weapon;
	}

	public bool IsPlaying()
	{
		if( m_anim.IsPlaying(scCharaMotionName[(int)m_nowMotion]) ) {
			return true;
		}

		return false;
	}

	public void SetDirection(BattleCharacter.EDir dir)
	{
		// eLEFT uses no rotation. Every other direction turns the model -90 degrees about Y.
		if(dir == BattleCharacter.EDir.eLEFT) {
			Quaternion quat = Quaternion.Euler(Vector3.zero);
			gameObject.transform.localRotation = quat;
		} else {
			// Any direction other than eLEFT turns the model -90 degrees about Y.
			Quaternion quat = Quaternion.Euler(new Vector3(0f, -90f, 0f));
			gameObject.transform.localRotation = quat;
		}
	}

	private void FadeUpdate()
	{
		if( m_fadeType != EFade.eNONE ) {
			// The delay is counted first. Because 0 <= 0 holds, even a delay of zero skips one
			// frame before the color starts to change.
			if(m_delayTime >= 0.0f && m_currentDelayTime <= m_delayTime) {
				m_currentDelayTime += Time.deltaTime;
				return;
			}
			m_currentTime += Time.deltaTime;

			switch(m_fadeType) {
			case EFade.eIN:
				// A fade in changes colors only after a fade out has set m_bFade. Otherwise this
				// branch leaves the colors as they are.
				if (m_bFade)
				{
					// Color.Lerp clamps t, so the color lands exactly on the end value and the
					// fade stops. For example, with fadeTime 0.5, after 0.25 seconds t is 0.5 and
					// the gray moves from 0.4 to 0.7.
					Color c	= Color.Lerp(m_targetColor, m_defaultColor, m_currentTime / m_fadeTime);
					foreach(Material mat in m_material) {
						if(mat) {
							mat.SetColor("_Color", c);
						}
					}

					if( c == m_defaultColor ) {
						m_fadeType = EFade.eNONE;
						m_bFade	 = false;
					}
				}
				else
				{
					m_bFade = false;
				}
				break;

			case EFade.eOUT:
				m_bFade = true;
				Color a = Color.Lerp(m_defaultColor, m_targetColor, m_currentTime / m_fadeTime);
				foreach(Material mat in m_material) {
					if(mat) {
						mat.SetColor("_Color", a);
					}
				}
				if( a == m_targetColor ) {
					m_fadeType = EFade.eNONE;
				}
				break;
			}
		}
	}

	public void FadeOut(float fadeTime, float delay = 0f)
	{
		m_fadeTime		= fadeTime;
		m_delayTime		= delay;
		m_currentTime	= 0f;
		m_currentDelayTime = 0.0f;
		m_fadeType		= EFade.eOUT;
		// m_bFade is set true on the first fade-out step, once any delay has passed.
		m_bFade			= false;
	}

	public void FadeIn(float fadeTime, float delay = 0f)
	{
		m_fadeTime		= fadeTime;
		m_delayTime		= delay;
		m_currentTime	= 0f;
		m_currentDelayTime = 0.0f;
		// Does not reset m_bFade, so it relies on an earlier fade out having set it.
		m_fadeType		= EFade.eIN;
	}

	void RegistMaterial(GameObject obj)
	{
		// Switches each new material to the "NP/TextureNoLightAdditive" shader at white, and
		// stores its texture at the same index. Skipping duplicates keeps both lists aligned, and
		// renderers on inactive children are not collected.
		if ( obj ){
			Renderer[] rens = obj.GetComponentsInChildren<Renderer>();

			foreach(Renderer ren in rens) {
				Material[] mats = ren.materials;
				foreach(Material mat in mats) {
					if( !m_material.Contains(mat) ) {
						m_material.Add(mat);
						mat.shader = Shader.Find("NP/TextureNoLightAdditive");
						mat.SetColor("_Color", Color.white);
						m_textureList.Add(mat.mainTexture);
					}
				}
			}
		}
	}

	void UnRegistMaterial(GameObject obj)
	{
		if(obj ) {
			Renderer[] rens = obj.GetComponentsInChildren<Renderer>();

			foreach(Renderer ren in rens) {
				Material[] mats = ren.materials;
				foreach(Material mat in mats) {
					// Removes the same index from both lists, which keeps them aligned.
					int index = m_material.IndexOf(mat);
					if (index >= 0) {
						m_material.RemoveAt(index);
						if (index < m_textureList.Count) {
							m_textureList.RemoveAt(index);
						}
					}
				}
			}
		}
	}

	public void SetShake(float time)
	{
		m_shake.SetShake(time);
	}

	public void SetRockTexture(bool active)
	{
		if(active) {
			for(int i=0; i<m_material.Count; i++) {
				m_material[i].mainTexture = m_rockTexture;
			}
		} else {
			// Restores each texture by index, which depends on m_material and m_textureList
			// staying aligned.
			for(int i=0; i<m_material.Count; i++) {
				m_material[i].mainTexture = m_textureList[i];
			}
		}
	}

	public void MotionPause(bool active)
	{
		// Only stops playback. Passing false does nothing.
		if(active) {
			m_anim.Stop();
		}else {
		}
	}

	public int GetModelIdOrDefault(int id, EEquipmentPart part){
		// Positive ids are used as they are. Zero or less asks GameStateManager for this
		// character's default model.
		if (id > 0 ){
			return id;
		}

		return GameStateManager.GetDefaultModelId(m_charaID, part );
	}

	/// <summary>
	/// Shows one item on a bare body. The body, helm and both weapons are removed and the helm and
	/// dual flags reset, while face and hair are not removed here. For example, eHEAD with id 5
	/// queues body 0, helm 5, then face. The face path is recomputed after the helm attaches, so it
	/// can pick the "_01" variant.
	/// </summary>
	public void ChangeEquip( int id, EEquipCategory category, EEquipmentType weaponType = EEquipmentType.eNONE)
	{
		Init();

		DestroyParts(EParts.eBODY);
		DestroyParts(EParts.eHELM);
		DestroyParts(EParts.eWEAPON_R);
		DestroyParts(EParts.eWEAPON_L);

		m_equipedHelm = false;
		m_helmInfo = null;
		m_bDualWeapon = false;

		// An id of 0 shows just the bare body and face, whatever the category.
		if ( id == 0 ){
			// 素体
			SetWeapon(EEquipmentType.eSWORD);
			SetupBody(0);
			SetupFace();
			return;
		}

		switch(category){
			case EEquipCategory.eBODY:
				SetWeapon(EEquipmentType.eSWORD);
				SetupBody(id);
				SetupFace();
				break;

			case EEquipCategory.eHEAD:
				SetWeapon(EEquipmentType.eSWORD);
				SetupBody(0);
				SetupHelm(id);
				SetupFace();
				break;

			case EEquipCategory.eWEAPON:
				// An explicit weapon type wins. Otherwise the type is looked up in master data by
				// the item id.
				if ( EEquipmentType.eNONE != weaponType ){
					SetWeapon(weaponType);
				}else{
					SetWeaponInfo( id );
				}
				SetupBody(0);
				SetupMainWeapon(id);
				SetupFace();
				break;

			case EEquipCategory.eSHIELD:
				SetWeapon(EEquipmentType.eSWORD);
				SetupBody(0);
				SetupSubWeapon(id);
				SetupFace();
				break;
		}
	}

	void SetWeaponInfo( int cn ){
		Master.EquipInfo equip = MasterData.Equip.Find(cn);
		
		// An unknown item logs a warning and falls back to sword motions.
		if ( null == equip ){
			Debug.LogWarning("アイテム情報がない" );
			SetWeapon(EEquipmentType.eSWORD);
			return;
		}

		EEquipmentType weapon = GameUtil.EquipTypeToEquipmentType( (EEquipType)equip.type  );
		SetWeapon(weapon);
	}

	/// <summary>
	/// Static, so one rock texture is shared by every instance.
	/// </summary>
	public static Texture m_rockTexture;

	public GameObject[] 	m_partModel;

	private bool			m_bInit;

	private GameObject		m_root;
	private GameObject		m_body;

	private Animation		m_anim;

	// skelton
	private Transform		m_headTrans;
	private Transform		m_rightHandTrans;
	private Transform		m_leftHandTrans;

	private bool			m_bFlickLeftMotion = false;
	private bool			m_bFlickUpMotion = false;
	/// <summary>
	/// Holds the latest request for each slot. m_loadList is a first-in, first-out queue, and
	/// m_loading is its head while that asset is loading. m_loaded starts true, so LoadUpdate does
	/// nothing until LoadParts runs.
	/// </summary>
	private SAssetPartsInfo[] 	m_partInfo = new SAssetPartsInfo[(int)EParts.eNUM];
	private List<SAssetPartsInfo> m_loadList = new List<SAssetPartsInfo>();
	private SAssetPartsInfo 	m_loading;
	private bool				m_loaded = true;

	public ECharaMotion		m_nowMotion = ECharaMotion.eNONE;
	public ECharaMotion		m_reqMotion = ECharaMotion.eNONE;

	private EFade			m_fadeType = EFade.eNONE;
	/// <summary>
	/// Parallel to m_textureList. Index i in one list matches index i in the other.
	/// </summary>
	private List<Material>	m_material = new List<Material>();
	public List<Texture>	m_textureList;
	private float			m_fadeTime;
	private float			m_currentTime;
	private float			m_delayTime;
	private float			m_currentDelayTime;
	private bool			m_bFade;

	private EEquipmentType 	m_weapon;
	private int				m_charaID;
	private bool			m_equipedHelm;
	private bool			m_bDualWeapon = false;
	/// <summary>
	/// A fade out goes from white to 0.4 gray and keeps alpha at 1, and a fade in goes back.
	/// </summary>
	private Color			m_defaultColor = new Color( 1f, 1f, 1f, 1f );
	private Color			m_targetColor = new Color( 0.4f, 0.4f, 0.4f, 1f );

	private BattleModelShake	m_shake;

	public bool dbgMotionChk = false;

	// 表示用もろもろ
	private CharaSkinInfo	m_skinInfo;
	private CharaHelmInfo	m_helmInfo;

	// 表示Layer.
	private int m_layer;
}

/*
 * Plays a one-by-one reveal of acquired equipment cards and modifiers, then can show a summary
 * list of the obtained items. A caller fills the item lists with one of the two Set overloads,
 * which also preloads bundles and prepares the first item through Init. It then calls PlayStart
 * and polls IsEnd. Update drives the m_eStep state machine: wait, play the animation, show an
 * optional detail window and unlock popup, then advance m_iIndex and restart for the next item.
 * After the last item it shows timed popups and the optional list. The skip-all flag set by
 * OnSkipAll stays on until the next Set and cuts out animations and detail windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

// ガチャ演出
public class GachaEffectManager : MonoBehaviour {
	public GameObject m_goNew;

	/// <summary>
	/// カードを入れておく予定のオブジェクト
	/// </summary>
	public GameObject m_goCardPrefab = null;
	public GameObject m_goModifierPrefab = null;

	public Transform m_trCardParent = null;

	public EStep m_eStep = EStep.eNONE;

	public GameObject m_goObject;

	public GameObject m_goTapScreenObj = null;

	public GameObject m_goSkipObj;

	public GameObject m_goStarBaseObj;

	// アニメ類
	public UITweenReset m_sBackGround;

	public Animation m_sAnimation;

	public UITexture m_sCardTexture;

	public GachaEffect_List m_sCardList;

	// 影
	public GachaEffect_ShadowCard m_sCardShadow;

	public CriPlaySoundList m_soundList;

	public GameObject m_goOverLimit;

	public UISprite m_sOverLimitCount;

	/// <summary>
	/// Delay in seconds that PlayStart copies into m_fWait; eOUT counts it down before the
	/// performance starts.
	/// </summary>
	public float m_fWatitTime = 0.3f;

	/// <summary>
	/// デバッグ用
	/// </summary>
	public bool m_bDebugPlay = false;

	private bool m_bNew = false;

	/// <summary>
	/// eDETAIL waits until this is null, which with Unity's object comparison also covers a
	/// destroyed window.
	/// </summary>
	private GameObject m_goDetailObj = null;
	/// <summary>
	/// Position in m_vMargeList of the item being revealed; Set resets it and eRESULT advances it.
	/// </summary>
	private int m_iIndex = 0;

	/// <summary>
	/// Obtained items in reveal order, without presents; this is what the summary list shows.
	/// </summary>
	private List<GetInfo> m_vGetList = new List<GetInfo>();

	/// <summary>
	/// m_vGetList followed by the presents; each entry here gets its own reveal.
	/// </summary>
	private List<GetInfo> m_vMargeList = new List<GetInfo>();

	private EType m_eType = EType.eCARD;

	/// <summary>
	/// The get lists are also checked with Contains to tell obtained items from presents.
	/// </summary>
	private List<ResponseGet.GetEquipInfo> m_vGetCardList;
	private List<ResponseGet.GetEquipInfo> m_vPresentCardList;

	private List<ResponseGet.GetModifierInfo> m_vGetModifierList;
	private List<ResponseGet.GetModifierInfo> m_vPresentModifierList;

	/// <summary>
	/// リストを演出後に表示するか
	/// </summary>
	private bool m_bDispList = false;

	/// <summary>
	/// ガチャかイベントかガチャかイベントか
	/// </summary>
	private bool m_bGacha = false;

	/// <summary>
	/// スキップ許可
	/// </summary>
	private bool m_bSkip = false;

	/// <summary>
	/// 全部飛ばす
	/// </summary>
	private bool m_bSkipAll = false;

	private CardParam m_sCard;

	private ModifierParam m_sModifier;

	/// <summary>
	/// Countdown for the eOUT step, refilled from m_fWatitTime by PlayStart.
	/// </summary>
	private float m_fWait = 0.2f;

	public UIEventTrigger m_sColliderEvent;

	/// <summary>
	/// Takes already-built entries and keeps their order. Each entry goes to the card list when
	/// sEquip is set, otherwise to the modifier list. Init reads element 0, so getList and
	/// presentList together must hold at least one item.
	/// </summary>
	public void Set(List<GetInfo> getList, List<GetInfo> presentList = null, List<int> ignoreUnlock = null) {
		m_bSkipAll = false;
		m_vGetList = getList;
		// A copy, so appending presents leaves getList and m_vGetList unchanged.
		m_vMargeList = new List<GetInfo>(getList);
		if (presentList != null) {
			m_vMargeList.AddRange(presentList);
		}
		m_iIndex = 0;
		m_vGetCardList = new List<ResponseGet.GetEquipInfo>();
		m_vPresentCardList = new List<ResponseGet.GetEquipInfo>();
		m_vGetModifierList = new List<ResponseGet.GetModifierInfo>();
		m_vPresentModifierList = new List<ResponseGet.GetModifierInfo>();
		foreach (GetInfo info in m_vGetList) {
			if (info.sEquip != null) {
				m_vGetCardList.Add(info.sEquip);
			} else {
				m_vGetModifierList.Add(info.sModifier);
			}
		}
		if (presentList != null) {
			foreach (GetInfo info in presentList) {
				if (info.sEquip != null) {
					m_vPresentCardList.Add(info.sEquip);
				} else {
					m_vPresentModifierList.Add(info.sModifier);
				}
			}
		}
		LoadAsset();

		// The list is handed by ref to the unlock popup, so the previous run's contents are
		// replaced here.
		m_ignoreUnlock.Clear();
		if (ignoreUnlock != null) {
			m_ignoreUnlock.AddRange(ignoreUnlock);
		}

		Init();
	}

	public List<int> m_ignoreUnlock = new List<int>();
	public List<int> IgnoreUnlock { get { return m_ignoreUnlock; } }

	/// <summary>
	/// Null arguments become empty lists. Non-null lists are kept as given, and MargeList builds
	/// the reveal order from them.
	/// </summary>
	public void Set(List<ResponseGet.GetEquipInfo> list, List<ResponseGet.GetModifierInfo> modifierList = null, List<ResponseGet.GetEquipInfo> present = null, List<ResponseGet.GetModifierInfo> modifierPresent = null, List<int> ignoreUnlock = null) {
		m_bSkipAll = false;
		m_iIndex = 0;
		if (list != null) {
			m_vGetCardList = list;
		} else {
			m_vGetCardList = new List<ResponseGet.GetEquipInfo>();
		}

		if (present != null) {
			m_vPresentCardList = present;
		} else {
			m_vPresentCardList = new List<ResponseGet.GetEquipInfo>();
		}

		if (modifierList != null) {
			m_vGetModifierList = modifierList;
		} else {
			m_vGetModifierList = new List<ResponseGet.GetModifierInfo>();
		}

		if (modifierPresent != null) {
			m_vPresentModifierList = modifierPresent;
		} else {
			m_vPresentModifierList = new List<ResponseGet.GetModifierInfo>();
		}

		// Must follow the four assignments and precede LoadAsset, which walks m_vMargeList.
		MargeList();

		LoadAsset();

		m_ignoreUnlock.Clear();
		if (ignoreUnlock != null) {
			m_ignoreUnlock.AddRange(ignoreUnlock);
		}

		Init();
	}

	/// <summary>
	/// Requests bundles that are not yet loaded for every item: the icon, plus the model for new
	/// items only, since only those open a detail window. For example, an icon id of 42 gives
	/// "card/m_size/card_00042". A modifier uses icon_cn when it is positive, otherwise cn. An
	/// empty model path is skipped.
	/// </summary>
	private void LoadAsset() {
		foreach (GetInfo info in m_vMargeList) {
			if (info.sEquip != null) {
				int iconCommonId = GameStateManager.GetEquipIconId(info.sEquip.cn);
				string mPath = "card/m_size/card_" + iconCommonId.ToString("D5");
				if (!AssetBundleManager.IsLoad(mPath)) {
					AssetBundleManager.Load(mPath);
				}
				if( 0 < info.sEquip.@new ) {
					string modelPath = GetModelPath(info.sEquip.cn);
					if( string.IsNullOrEmpty( modelPath ) == false && AssetBundleManager.IsLoad( modelPath ) == false ) {
						AssetBundleManager.Load( modelPath );
					}
				}
			} else {
				Master.ModifierInfo info2 = MasterData.Modifier.Find(info.sModifier.cn);
				string modPath = GameStateManager.GetPlanIconTexturePath((0 < info2.icon_cn) ? info2.icon_cn : info2.cn);
				if (!AssetBundleManager.IsLoad(modPath)) {
					AssetBundleManager.Load(modPath);
				}
				if( 0 < info.sModifier.@new ) {
					string modelPath = GetModifierPath( info.sModifier.cn );
					if( string.IsNullOrEmpty( modelPath ) == false && AssetBundleManager.IsLoad( modelPath ) == false ) {
						AssetBundleManager.Load( modelPath );
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns an empty path when the modifier is unknown, has no equip types, or its category is
	/// not body, head, weapon or shield. The model id is offset, so model_id 25 becomes 10000025.
	/// </summary>
	private string GetModifierPath( int id ) {
		string path = string.Empty;

		Master.ModifierInfo info = MasterData.Modifier.Find( id );

		if( info == null ) {
			return path;
		}

		// 装備種類から装備部位を抽出(とりあえず1種類の装備部位だけを検索しておく)
		Master.EquipType et = null;

		if( info.equip_type.Length > 0 ) {
			et = MasterData.Equip.FindType(info.equip_type[0].type);

			CharaModel.EParts eParts = CharaModel.EParts.eNUM;

			EEquipCategory c = (EEquipCategory) et.category;

			switch( c ) {
				case EEquipCategory.eBODY: eParts = CharaModel.EParts.eBODY; break;
				case EEquipCategory.eHEAD: eParts = CharaModel.EParts.eHELM; break;
				case EEquipCategory.eWEAPON: eParts = CharaModel.EParts.eWEAPON_R; break;
				case EEquipCategory.eSHIELD: eParts = CharaModel.EParts.eWEAPON_L; break;
			}

			if( eParts != CharaModel.EParts.eNUM ) {
				path = CharaModel.GetAssetPath( 1, eParts, info.model_id + 10000000 );
			}
		}

		return path;
	}

	// 編成アセットバンドル名取得
	private string GetModelPath( int id ) {
		string path = string.Empty;

		Master.EquipInfo info = MasterData.Equip.Find(id);
		Master.EquipType et = MasterData.Equip.FindType(info.type);

		EEquipCategory category = (EEquipCategory)et.category;
		CharaModel.EParts parts = CharaModel.EParts.eNUM;
		int modelId = (info.family_cn > 0) ? info.family_cn : info.cn;

		// 経験値武器は表示しない
		if( GameUtil.IsExpEquipType( (EEquipType)et.type ) == true ) {
			return path;
		}

		switch (category) {
			case EEquipCategory.eBODY: parts = CharaModel.EParts.eBODY; break;
			case EEquipCategory.eHEAD: parts = CharaModel.EParts.eHELM; break;
			case EEquipCategory.eWEAPON: parts = CharaModel.EParts.eWEAPON_R; break;
			case EEquipCategory.eSHIELD: parts = CharaModel.EParts.eWEAPON_L; break;
		}
		if (parts != CharaModel.EParts.eNUM) {
			path = CharaModel.GetAssetPath(1, parts, modelId);
		}
		return path;
	}

	/// <summary>
	/// When both obtained lists are non-empty they are interleaved at random. Range(0, 10) yields 0
	/// to 9; an even roll takes the next card and an odd roll the next modifier. A roll on an
	/// exhausted list adds nothing and the loop rolls again until iLastCount reaches zero, so each
	/// list keeps its own order. For example, with 2 cards and 1 modifier, rolls 4, 7, 1, 8 give
	/// card0, mod0, nothing, card1. Otherwise all cards come first, then all modifiers. Present
	/// cards and then present modifiers are appended after either case.
	/// </summary>
	private void MargeList() {
		m_vGetList.Clear();
		m_vMargeList.Clear();
		if (0 < m_vGetCardList.Count && 0 < m_vGetModifierList.Count) {
			int iEqIndex = 0;
			int iModIndex = 0;
			int iLastCount = m_vGetCardList.Count + m_vGetModifierList.Count;
			do {
				if (UnityEngine.Random.Range(0, 10) % 2 == 0) {
					if (iEqIndex < m_vGetCardList.Count) {
						GetInfo info = new GetInfo();
						info.sEquip = m_vGetCardList[iEqIndex++];
						m_vGetList.Add(info);
						--iLastCount;
					}
				} else {
					if (iModIndex < m_vGetModifierList.Count) {
						GetInfo info = new GetInfo();
						info.sModifier = m_vGetModifierList[iModIndex++];
						m_vGetList.Add(info);
						--iLastCount;
					}
				}
			} while (0 < iLastCount);
		} else {
			foreach (ResponseGet.GetEquipInfo eqinfo in m_vGetCardList) {
				GetInfo info = new GetInfo();
				info.sEquip = eqinfo;
				m_vGetList.Add(info);
			}

			foreach (ResponseGet.GetModifierInfo modinfo in m_vGetModifierList) {
				GetInfo info = new GetInfo();
				info.sModifier = modinfo;
				m_vGetList.Add(info);
			}
		}
		m_vMargeList = new List<GetInfo>(m_vGetList);
		foreach (ResponseGet.GetEquipInfo info in m_vPresentCardList) {
			GetInfo tmp = new GetInfo();
			tmp.sEquip = info;
			m_vMargeList.Add(tmp);
		}
		foreach (ResponseGet.GetModifierInfo info in m_vPresentModifierList) {
			GetInfo tmp = new GetInfo();
			tmp.sModifier = info;
			m_vMargeList.Add(tmp);
		}
	}

	/// <summary>
	/// Chooses the card or modifier setup from the current merged entry.
	/// </summary>
	protected void Init() {
		if (m_vMargeList[m_iIndex].sEquip != null) {
			InitCard();
		} else {
			InitModifier();
		}
	}

	private void InitCard() {
		m_eType = EType.eCARD;
		if (null != m_sModifier) {
			m_sModifier.gameObject.SetActive(false);
		}

		if (null == m_sCard) {
			GameObject goObj = Util.InstantiateInChildren(m_goCardPrefab, m_trCardParent);
			m_sCard = goObj.GetComponent<CardParam>();
		}
		m_sCard.gameObject.SetActive(true);
		m_bNew = 0 < m_vMargeList[m_iIndex].sEquip.@new;
		m_goOverLimit.SetActive(false);
		bool isNew = (0 < m_vMargeList[m_iIndex].sEquip.@new);
		if (m_vGetCardList.Contains(m_vMargeList[m_iIndex].sEquip) == false) {
			// NEW判定
			isNew = (null == GameStateManager.Inventory.GetEquipStamp(m_vMargeList[m_iIndex].sEquip.cn));
		}
		m_goNew.SetActive(isNew);

		long equip_id = m_vMargeList[m_iIndex].sEquip.id;
		InventoryEquipInfo info = GameStateManager.Inventory.GetEquip(equip_id);
		if (info != null) {
			m_sCard.Init(info);
		} else {
			m_sCard.Init(MasterData.Equip.Find(m_vMargeList[m_iIndex].sEquip.cn), m_vMargeList[m_iIndex].sEquip.level);
		}

		// 限界
		if (info != null) {
			// Indicator shown only above 4 breaks; for example, a maximum of 6 gives over = 2 and
			// sprite "LvLimitOver_02".
			int over = info.level_break_count_max - 4;
			m_goOverLimit.SetActive(false);
			if (0 < over) {
				m_sOverLimitCount.spriteName = "LvLimitOver_" + over.ToString("D2");
				m_goOverLimit.SetActive(true);
			}
		}
		// Background and m_goObject stay hidden until PlayStart shows them.
		gameObject.SetActive(true);
		m_goTapScreenObj.SetActive(false);
		m_sBackGround.gameObject.SetActive(false);
		m_goObject.SetActive(false);
		m_sCardList.gameObject.SetActive(false);
		m_goStarBaseObj.gameObject.SetActive(true);

		// SE
		if (m_soundList) {
			int eqRare = MasterData.Equip.Find(m_vMargeList[m_iIndex].sEquip.cn).rarity_cn;
			int starCount = GameStateManager.GetRarityStarNum(eqRare);
			// 1 to 2 stars or any count outside 1 to 5 gives the N sound, 3 to 4 gives R, and 5
			// gives SSR.
			switch (starCount)
			{
				case 1:
				case 2:
				default:
					m_soundList.Change(1, ESEMenuKind.eCARD_GET_N);
					break;
				case 3:
				case 4:
					m_soundList.Change(1, ESEMenuKind.eCARD_GET_R);
					break;
				case 5:
					m_soundList.Change(1, ESEMenuKind.eCARD_GET_SSR);
					break;
			}

		}

		// 影用のカード描画
		m_sCardShadow.SetParam(m_vMargeList[m_iIndex].sEquip.cn);

		// リスト表示する場合は装備絵を読み込んでおく
		if (m_bDispList) {
			string path = "armor/" + GameStateManager.GetEquipSpriteName(m_vMargeList[m_iIndex].sEquip.cn);
			if (!AssetBundleManager.IsLoad(path)) {
				AssetBundleManager.Load(path);
			}
		}
	}

	private void InitModifier() {
		m_eType = EType.eMODIFIER;
		if (null != m_sCard) {
			m_sCard.gameObject.SetActive(false);
		}

		if (null == m_sModifier) {
			GameObject goObj = Util.InstantiateInChildren(m_goModifierPrefab, m_trCardParent);
			m_sModifier = goObj.GetComponent<ModifierParam>();
		}
		m_sModifier.gameObject.SetActive(true);
		ResponseGet.GetModifierInfo info = m_vMargeList[m_iIndex].sModifier;
		m_bNew = 0 < info.@new;
		m_goOverLimit.SetActive(false);
		m_goStarBaseObj.gameObject.SetActive(false);
		bool isNew = (0 < info.@new);
		if (m_vGetModifierList.Contains(info) == false) {
		}
		m_goNew.SetActive(isNew);

		m_sModifier.Init(MasterData.Modifier.Find(info.cn));
		m_goOverLimit.SetActive(false);

		gameObject.SetActive(true);
		m_goTapScreenObj.SetActive(false);
		m_sBackGround.gameObject.SetActive(false);
		m_goObject.SetActive(false);
		m_sCardList.gameObject.SetActive(false);

		// SE
		if (m_soundList) {
			m_soundList.Change(1, ESEMenuKind.eCARD_GET_N);
		}

		// 影用のカード描画
		m_sCardShadow.SetModifierParam(info.cn);
	}

	/// <summary>
	/// Clears the per-item tap flag and restarts the wait. It stores the list and gacha flags so
	/// that eRESULT can pass them to later items. With skip-all on it hides the effect and jumps
	/// straight to eDETAIL.
	/// </summary>
	public void PlayStart(bool dispList = false, bool gacha = false) {
		m_bSkip = false;
		m_eStep = EStep.eOUT;
		m_fWait = m_fWatitTime;
		m_bDispList = dispList;
		m_bGacha = gacha;
		if (false == m_bSkipAll) {
			m_sBackGround.gameObject.SetActive(true);
			m_goObject.SetActive(true);
			m_goSkipObj.SetActive(true);
			if (m_bGacha) {
				// The gacha flag selects between the two clips.
				m_sAnimation.clip = m_sAnimation.GetClip("armor_dir_gacha");
			} else {
				m_sAnimation.clip = m_sAnimation.GetClip("armor_dir");
			}
			m_sAnimation.Play();
		} else {
			m_sBackGround.gameObject.SetActive(false);
			m_goObject.SetActive(false);
			m_goSkipObj.SetActive(false);
			m_eStep = EStep.eDETAIL;
		}
	}

	/// <summary>
	/// eNONE is also the initial state, so this returns true before the first PlayStart.
	/// </summary>
	public bool IsEnd() {
		return EStep.eNONE == m_eStep;
	}

	/// <summary>
	/// Uses the launcher when one exists, otherwise requests the scene directly.
	/// </summary>
	public void OnSell() {
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if (launcher) {
			launcher.GotoEquipSell();
		} else {
			SceneChanger.Request(ESceneID.eEQUIPSELL);
		}
	}

	public void OnMix() {
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if (launcher) {
			launcher.GotoEquipMix();
		} else {
			SceneChanger.Request(ESceneID.eEQUIPMIX);
		}
	}

	/// <summary>
	/// Advances to the next item whatever action is given.
	/// </summary>
	public void OnClosePopup(EAction act) {
		m_eStep = EStep.eRESULT;
	}

	void Update() {
		// デバッグ用
		if (m_bDebugPlay) {
			Init();
			PlayStart();
			m_bDebugPlay = false;
		}

		// Taps accumulate until the next PlayStart or step change clears the flag.
		m_bSkip |= Util.IsTapScreen();
		switch (m_eStep) {
			case EStep.eNONE: {
				}
				break;

			case EStep.eOUT: {
					// Skip-all leaves eOUT at once, without waiting for the countdown.
					m_fWait -= Time.deltaTime;
					if (m_bSkipAll) {
						m_eStep = EStep.eDETAIL;
						m_goTapScreenObj.SetActive(false);
						m_goObject.SetActive(false);
						m_bSkip = false;
					} else if (m_fWait <= 0.0f) {
						m_goObject.SetActive(true);
						m_eStep = EStep.ePERFORMANCE;
						m_bSkip = false;
					}
				}
				break;

			case EStep.ePERFORMANCE: {
					if( m_bSkip || m_bSkipAll ) {
						// Jumps the clip to its end so the isPlaying check below can finish the
						// step.
						m_sAnimation[m_sAnimation.clip.name].normalizedTime = 1;
					}

					// アニメーションが終わったかどうかでチェックする
					if (false == m_sAnimation.isPlaying) {
						m_goTapScreenObj.SetActive(true);
						// A fresh tap is needed once the animation has stopped; the tap stored in
						// m_bSkip only shortens it.
						if (Util.IsTapScreen() || m_bSkipAll) {
							if (m_bNew && !m_bSkipAll) {
								if (m_eType == EType.eCARD) {
									DetailEquip detail = DetailEquip.Create();
									detail.InitDefault(m_vMargeList[m_iIndex].sEquip.cn, m_vMargeList[m_iIndex].sEquip.level);
									m_goDetailObj = detail.gameObject;
								} else {
									DetailModifier detail = DetailModifier.CreateInit(m_vMargeList[m_iIndex].sModifier.cn);
									m_goDetailObj = detail.gameObject;
								}
							} else {
								m_goDetailObj = null;
							}
							m_goTapScreenObj.SetActive(false);
							m_goObject.SetActive(false);
							m_eStep = EStep.eDETAIL;
						}
					}
				}
				break;

			case EStep.eDETAIL: {
					// Moves on once no detail window exists.
					if (null == m_goDetailObj) {
						// Only obtained cards open the unlock popup; present cards go straight to
						// eRESULT.
						if (m_vGetCardList.Contains(m_vMargeList[m_iIndex].sEquip)) {
							m_eStep = EStep.ePOPUP;
							// Passes the cn of every new obtained card and the ignore list by ref.
							// ePOPUP idles until the callback sets eRESULT.
							UnlockManager.CreateGetUnlockPopup(m_vMargeList[m_iIndex].sEquip, m_vGetCardList.Where(x => x.@new >= 1).Select(x => x.cn).ToList(), ref m_ignoreUnlock, () => {
								m_eStep = EStep.eRESULT;
							});
						} else {
							m_eStep = EStep.eRESULT;
						}
					}
				}
				break;

			case EStep.ePOPUP: {
				}
				break;

			case EStep.eRESULT: {
					// After the last item, eGACHA_GET_OVER popups play while ePRESENT idles, and
					// their callback moves to eLIST_START.
					++m_iIndex;
					if (m_iIndex >= m_vMargeList.Count) {
						m_eStep = EStep.ePRESENT;
						PopupManager.CreateByList(GameStateManager.ResData.popup, ETiming.eGACHA_GET_OVER, () => { m_eStep = EStep.eLIST_START; });
					} else {
						Init();
						PlayStart(m_bDispList, m_bGacha);
					}
				}
				break;

			case EStep.ePRESENT: {

				}
				break;

			case EStep.eLIST_START: {
					m_sBackGround.gameObject.SetActive(true);
					// The list appears only when PlayStart asked for it and something was
					// obtained; presents are never listed.
					if (m_bDispList && 0 < m_vGetList.Count) {
						m_eStep = EStep.eLIST;
						m_sCardList.Init(m_vGetList);
						m_goTapScreenObj.SetActive(true);
						m_goSkipObj.SetActive(false);
					} else {
						m_eStep = EStep.eEND;
					}
				}
				break;

			case EStep.eLIST: {
					if (m_sCardList.IsEnd()) {
						m_eStep = EStep.eEND;
					}
				}
				break;

			// eEND lasts one frame before eNONE, which makes IsEnd true.
			case EStep.eEND: {
					m_eStep = EStep.eNONE;
				}
				break;
		}
	}

	public enum ESound
	{
		eITEM_TYPE, // アイテムの種類に応じたSE
		eCARD_GET, // ガチャ演出
	}

	/// <summary>
	/// Further calls do nothing; only Set clears the flag.
	/// </summary>
	public void OnSkipAll() {
		if (m_bSkipAll)
			return;

		m_bSkipAll = true;
	}

	/// <summary>
	/// Declaration order is not the flow order. The flow is eOUT, ePERFORMANCE, eDETAIL, optional
	/// ePOPUP and eRESULT for each item, then ePRESENT, eLIST_START, optional eLIST, eEND and
	/// eNONE.
	/// </summary>
	public enum EStep
	{
		eNONE,
		eOUT,
		ePERFORMANCE,
		ePOPUP,
		eRESULT,
		eDETAIL,
		ePRESENT,
		eLIST_START,
		eLIST,
		eEND,
	}

	public enum EType
	{
		eCARD,
		eMODIFIER,
	}

	/// <summary>
	/// One acquired item; code in this class treats a null sEquip as a modifier entry.
	/// </summary>
	public class GetInfo
	{
		public ResponseGet.GetEquipInfo sEquip;
		public ResponseGet.GetModifierInfo sModifier;

		public GetInfo()
		{}

		public GetInfo(ResponseGet.GetEquipInfo equip)
		{
			sEquip = equip;
		}
		public GetInfo(ResponseGet.GetModifierInfo modifier)
		{
			sModifier = modifier;
		}
	}
}

/*
 * Drives the equipment strengthening screen. The player picks a base item from one list, then up
 * to ten material items from a second list that leaves the base out. Each selection change
 * recomputes summed experience, family matches, limit-break total, highest rarity and currency
 * cost. Awake connects both list windows' change callbacks so that a custody change stays in step
 * across the two lists. Pressing go checks the currency balance, opening a top-up popup if it is
 * short, then builds warning flags for a confirm dialog and, on confirmation, sends the compose
 * request. On success the window animates out, the lists are rebuilt around the updated base, and
 * a result animation plays before the window returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/**
 	強化用の管理クラス
 */
public class EquipMixManager : MonoBehaviour 
{
	[SerializeField, Tooltip("「装備を選択」のアニメ")]
	public AnimationController m_animBaseWindow = null;
	[SerializeField, Tooltip("「強化対象を選択」のアニメ")]
	public AnimationController m_animMixWindow = null;

	[SerializeField, Tooltip("Base（強化される）側装備リストの管理")]
	public EquipBaseWindow m_baseWindow = null;
	[SerializeField, Tooltip("強化素材の装備リストの管理")]
	public EquipMixWindow m_materialWindow = null;
	[SerializeField, Tooltip("Base側の表示")]
	public EquipMixBaseStatus m_baseStatus = null;
	[SerializeField, Tooltip("必要炎錬数")]
	public EquipMixCost m_mixCost = null;
	[SerializeField, Tooltip("強化前確認")]
	public EquipMixReady m_readyPopup = null;
	[SerializeField, Tooltip("強化確認")]
	public EquipMixConfirm m_confirm = null;
	[SerializeField, Tooltip("アニメーション系管理")]
	public MixBackManager m_rootManager = null;

	[SerializeField, Tooltip("「選択へ」ボタンのinterable制御用")]
	public UIButton m_btnBaseSelect = null;
	[SerializeField, Tooltip("チュートリアルメッセージ")]
	public TutorialMessageWindow m_tutorialMessage = null;
	[SerializeField, Tooltip("期間限定装備バナー")]
	public UISprite m_campaignGoodUp = null;
	[SerializeField, Tooltip("長押しヘルプ")]
	public UILabel m_longTapInfo = null;

	/// <summary>
	/// Rebuilt only in Reset; both list windows and the cost loop in SetSelectMix read from this
	/// snapshot.
	/// </summary>
	private UserEquipItemList m_equipList = null;										// 全装備情報
	/// <summary>
	/// Materials in click order; the order sets the numbers on the icons, SetSelectMix caps it at
	/// 10 entries, and OnSelectReset empties it.
	/// </summary>
	private List<EquipListWindowBase<EquipListIcon>.IconInfo> m_selectList = null;		// 選択中の装備リスト
	private EquipListWindowBase<EquipListIcon>.IconInfo m_selectBaseIconInfo = null;	// Base選択中の装備
	/// <summary>
	/// Highest rarity star count among the selected materials, compared with
	/// EquipMixReady.WARNING_RARITY_NUM in OnButtonGo.
	/// </summary>
	private int m_maxRarity = 0;														// 強化リストの最大レアリティ
	/// <summary>
	/// Sum of level_upper over selected materials of type TYPE_LIMITBREAK; any value above zero
	/// sets the limit-break flag for the confirm dialog.
	/// </summary>
	private int m_limitBreak = 0;														// 限界突破を発生させる回数
	/// <summary>
	/// Set by SetSelectMix and zeroed by OnSelectReset; OnButtonGo and OnRenkinAddFinish compare it
	/// with the inventory count.
	/// </summary>
	private int m_needCost = 0;															// 必要経費
	/// <summary>
	/// Created on the first shortfall and reused after that; destroyed in OnDestroy.
	/// </summary>
	private PopupAddRenkin m_renkinAddDiag = null;

	/// <summary>
	/// Applied to a material's compose_exp when its type matches the base; the int cast then
	/// truncates the product.
	/// </summary>
	private static readonly decimal TYPE_EQUAL_BONUS_RATE = 1.5m;

	private const int RENKIN_ITEM_ID = (int)EItem.eALCHEMY_POINT;				// 炎錬のアイテムID
	private const int COST_PER_BASE_LEVEL = 100;		// 素材1個あたり、ベースのレベル1につき必要な炎錬数
	private const int CATEGORY_WEAPON = 1;
	private const int CATEGORY_TALISMAN = 5;
	private const int TYPE_WEAPON_ALL = 9002;
	private const int TYPE_ACCESSORY_ALL = 9003;
	private const int TYPE_LIMITBREAK = 9101;

	// Use this for initialization
	void Awake()
    {
		// Must exist before Start calls Reset, because Reset goes through OnSelectReset.
		m_selectList = new List<EquipListWindowBase<EquipListIcon>.IconInfo>();

		// Both windows report icon changes back here, so a custody change in either list also
		// updates the matching icon in the other.
		m_materialWindow.SetChangeDelegate(ChangeMixIconStatus);
		m_baseWindow.SetChangeDelegate(ChangeBaseIconStatus);
		if(GameStateManager.EventData != null)
		{
			// Checks the events active at server time; any event with compose_fever shows the
			// banner, and nothing here hides it again.
			var dic = GameStateManager.EventData.GetEnableEventStatus(GameStateManager.GetServerNow()); // サーバー時間基準
			foreach (var item in dic)
			{
				if(item.Key.compose_fever != null)
				{
					m_campaignGoodUp.gameObject.SetActive(true);
				}

			}
		}
	}

	// Use this for initialization
	void Start()
	{
		// Reset builds both lists first, so the material window already holds its empty list when
		// InMixWindow shows it.
		Reset();
		InMixWindow();
	}

	void Reset()
	{
		// リスト情報取得
		m_equipList = UserEquipItemList.CreateList();

		m_maxRarity = 0;

		// 保持数リセット
		OnSelectReset();

		// 強化されるもの
		m_baseWindow.CreateEquipList( GetBaseEquipList() );
		// With no base set, SetSelectMix stops after updating the selection, so no exp or cost is
		// computed.
		m_baseStatus.SetBaseEquip(null);

		// Hidden until SetEquipBase shows it.
		m_longTapInfo.gameObject.SetActive(false);

        // 装備一覧の表示
        m_materialWindow.CreateEquipList(new UserEquipItemList());
	}

	public UserEquipItemList GetBaseEquipList()
	{
        return m_equipList;
	}
	/// <summary>
	/// Copies every item whose ID differs from itemId, so the base never appears as its own
	/// material; SetEquipBase passes 0 when no base is given.
	/// </summary>
	public UserEquipItemList GetMixEquipList(long itemId)
	{
		UserEquipItemList list = new UserEquipItemList();

		foreach(var item in m_equipList){
			if(item.m_userData.id != itemId)
            {
                list.Add(item);
			}
		}

		return list;
	}

	public void SetEquipBase(UserEquipItem equip)
	{
		m_baseStatus.SetBaseEquip(equip);

		m_longTapInfo.gameObject.SetActive(true);

		long baseId = 0;
		if( equip != null )
		{
			baseId = equip.GetID();
		}

		// With no base the material window is told to filter all; otherwise it lists everything
		// except the base.
		m_materialWindow.m_FilterAll = (equip == null);		// ベースが選択されているかどうか
		m_materialWindow.CreateEquipList(GetMixEquipList(baseId));
	}

	/**
	 * ベース選択時
	 */
	public void selectEquipBase(EquipListIcon baseItem)
	{
		// decidedEquipBase reads the equipment from this field, so it has to be set before that
		// call.
		m_selectBaseIconInfo = baseItem.m_info;

		decidedEquipBase();
	}

    public void decidedEquipBase()
	{
		// Window切り替え
		UserEquipItem equip = m_selectBaseIconInfo.m_equip;

		// 選ばれた装備でリストを生成する
		SetEquipBase(equip);

		// Plays the base window's out animation and shows the material window once the animation
		// ends.
		ChangeMixWindow();
	}

	public void ChangeMixIconStatus(EquipListWindowBase<EquipListIcon>.IconInfo mixIcon)
	{
		if(mixIcon == null || mixIcon.m_equip == null || this.gameObject == null){
			return;
		}

		// baseにも同じ装備があるのか
		EquipListWindowBase<EquipListIcon>.IconInfo baseIcon = m_baseWindow.IconList.Find(x => x.m_equip.GetID() == mixIcon.m_equip.GetID());

		// The material's custody value drives both icons; baseIcon is null when the base list has
		// no icon with that ID.
		ChangeIconStatus(mixIcon, baseIcon, (mixIcon.m_equip.m_userData.custody > 0));
	}
	public void ChangeBaseIconStatus(EquipListWindowBase<EquipListIcon>.IconInfo baseIcon)
	{
		if(baseIcon == null || baseIcon.m_equip == null || this.gameObject == null){
			return;
		}

		// 素材側にも同じ装備があるのか
		EquipListWindowBase<EquipListIcon>.IconInfo mixIcon = m_materialWindow.IconList.Find(x => x.m_equip.GetID() == baseIcon.m_equip.GetID());

		ChangeIconStatus(mixIcon, baseIcon, (baseIcon.m_equip.m_userData.custody > 0));
	}
	public void ChangeIconStatus(EquipListWindowBase<EquipListIcon>.IconInfo mixIcon, EquipListWindowBase<EquipListIcon>.IconInfo baseIcon, bool custody)
	{
		if(baseIcon != null){
			// 同じデータがあった場合は情報のみ更新
			baseIcon.m_icon.m_icon.SetCustody(custody);
		}
		if(mixIcon != null){
			// 同じデータがあった場合は情報のみ更新
			mixIcon.m_icon.m_icon.SetCustody(custody);

			// A material in custody is disabled and dropped from the selection, and dropping it
			// also recomputes the totals.
			if(custody){
				mixIcon.m_icon.SetEnable(false);
                SetSelectMix( mixIcon.m_icon, false );
			}else{
				mixIcon.m_icon.SetEnable(true);
			}
		}
	}

	public void SetSelectMix(EquipListIcon mixItem, bool bSelect)
	{
		// A select request with ten already chosen changes nothing, but the totals below are still
		// recomputed; a deselect always clears the number and removes the entry.
		if(bSelect && m_selectList.Count < 10)
		{
			// 選択
			mixItem.SetSelected(bSelect);

			// リストに追加
			m_selectList.Add(mixItem.m_info);
		}else if(!bSelect)
		{
			mixItem.SetNumber(0);
			mixItem.SetSelected(bSelect);
			// リストから削除
			m_selectList.Remove(mixItem.m_info);
		}

		// 数字のリセット
		UserEquipItem baseEquipItem = m_baseStatus.GetBaseEquip();

		// Without a base, only the selection changes; the exp and cost displays keep their old
		// values.
		if(baseEquipItem == null)
		{
			return;
		}

		Master.EquipType baseEquipType = MasterData.Equip.FindType(baseEquipItem.m_masterData.type);

		// 餌の数
		int idx = 1;

		int feedExp = 0;

		// 基本値
		int baseExp = 0;

		// 必要経費
		int needCost = 0;

		// ファミリー対象数
		int famCount = 0;

		// The totals are rebuilt from scratch on each call by walking the whole selection in
		// order.
		m_limitBreak = 0;

		m_maxRarity = 0;
		foreach(var work in m_selectList)
		{
			// OnOffが外されていたら再表示
			if(work.m_icon != null)
			{
				// Renumbers the icons 1, 2, 3 in order, so the gap left by a removal closes up.
				work.m_icon.SetNumber(idx);
				idx++;
			}

			UserEquipItem equip = m_equipList.FindID(work.m_equip.GetID());

			m_maxRarity = Mathf.Max(m_maxRarity, GameStateManager.GetRarityStarNum(equip.m_masterData.rarity_cn));

			var mixItemType = MasterData.Equip.FindType(equip.m_masterData.type);

			feedExp = equip.m_userData.compose_exp;

			bool bEqualType = false;
			// A match needs the same category and, for weapons (category 1), also the same
			// attribute; weapon-all materials match any weapon base, and accessory-all materials
			// match any base outside the weapon and talisman categories.
			if (baseEquipType.category == mixItemType.category)
			{
				if (baseEquipType.category != CATEGORY_WEAPON || baseEquipType.attribute == mixItemType.attribute) {
					bEqualType = true;
				}
			}
			if (mixItemType.type == TYPE_WEAPON_ALL && baseEquipType.category == CATEGORY_WEAPON) {
				bEqualType = true;
			}
			if (mixItemType.type == TYPE_ACCESSORY_ALL
				&& baseEquipType.category != CATEGORY_WEAPON
				&& baseEquipType.category != CATEGORY_TALISMAN
			) {
				bEqualType = true;
			}

			if ( bEqualType )
			{
				// Example: compose_exp 33 on a matching material gives 33 × 1.5 = 49.5, which
				// truncates to 49.
				feedExp = (int)(feedExp * TYPE_EQUAL_BONUS_RATE);
			}

			// 餌として使われる対象装備全体の基本経験値
			baseExp += feedExp;

			// ファミリ
			if(baseEquipItem.m_masterData.family_cn == equip.m_masterData.family_cn){
				// ファミリーの数
				famCount++;
			}

			if (mixItemType.type == TYPE_LIMITBREAK){
				m_limitBreak += equip.m_masterData.level_upper;
			}

			// ベースのレベルに応じた必要炎錬数
			needCost += baseEquipItem.m_userData.level * COST_PER_BASE_LEVEL;
		}

		// The family count and the limit-break total go to the base display together with the
		// summed exp.
		m_baseStatus.SetExp(baseExp, famCount, m_limitBreak);

		// Each material adds base level × COST_PER_BASE_LEVEL whatever the material is, so a level
		// 20 base with three materials costs 3 × 20 × 100 = 6000.
		m_needCost = needCost;
		m_mixCost.SetCost(needCost);
	}

	public void selectEquipMix(EquipListIcon mixItem)
	{
		// 装備してたら元に戻す
		if(mixItem.GetEquip().m_isEquip){
			// Equipped items are ignored; the click neither selects nor deselects them.
			return;
		}

		bool bSelect = mixItem.GetSelected();

		SetSelectMix(mixItem, !bSelect);
	}

	public int GetSelectedMixCount()
	{
		return m_selectList.Count;
	}

	public void OnSelectReset()
	{
		if(m_selectList == null){
			return;
		}

		foreach(var work in m_selectList)
		{
			if(work.m_icon != null)
			{
				work.m_icon.SetSelected(false);
			}
		}

		m_selectList.Clear();
		m_needCost = 0;
		m_limitBreak = 0;
		m_maxRarity = 0;
		m_baseStatus.SetExp(0, 0, 0);
		m_mixCost.Init();
	}

	/**
	 	炎錬追加終わった
	 */
	private void OnRenkinAddFinish()
	{
		int renkinCount = GameStateManager.GetInventoryItemNum(RENKIN_ITEM_ID);

		// 購入と消費では反映はするが連打防止のために
		// 操作はさせない
		if (m_needCost <= renkinCount)
		{
			// Runs the go flow again once the top-up covers the cost.
			OnButtonGo();
		}

		// Refreshes the displayed amount held, whether or not the cost is now covered.
		m_mixCost.UpdatePoss();
	}
	/**
	 	作るボタンのコールバック
	 */
	public void OnButtonGo()
	{
		// 必要なお金
		int renkinCount = GameStateManager.GetInventoryItemNum(RENKIN_ITEM_ID);

		// The popup asks for the difference, for example cost 6000 with 4500 held asks for 1500;
		// OnRenkinAddFinish is called back afterwards.
		if (m_needCost > renkinCount)
		{
			if (null == m_renkinAddDiag)
			{
				m_renkinAddDiag = PopupAddRenkin.Create();
			}
			m_renkinAddDiag.Init(m_needCost - renkinCount, OnRenkinAddFinish);
			return;
		}

		UserEquipItem baseEquip = m_baseStatus.GetBaseEquip();

		// These fallbacks stay in use when the base's rarity info or its equip entry is null.
		int maxLevelCap = 90;				// マスターデータ未設定時(キャンペーンなど)の暫定対応
		int maxLimitBreak = 99;				// マスターデータ未設定時の暫定対応

		if(baseEquip.RarityInfo != null && baseEquip.RarityInfo.equip != null)
		{
			maxLevelCap = baseEquip.RarityInfo.equip.level_cap_max;
			maxLimitBreak = baseEquip.RarityInfo.equip.cap_break_count_max;
		}

		bool bFameMatch = false;
		// Any selected material that shares the base's family sets the family-match flag.
		EquipListWindowBase<EquipListIcon>.IconInfo match = m_selectList.Find(x => x.m_equip.m_masterData.family_cn == baseEquip.m_masterData.family_cn);
		if(match != null){
			bFameMatch = true;
		}

		// レベルの選択値による判定
		bool bOverLVCap = (baseEquip.m_userData.level_cap >= maxLevelCap);

		// True when at least one limit-break type material is selected.
		bool bMixOverLimitBreak = m_limitBreak > 0;

		bool bLimitBreak = (baseEquip.m_userData.level_break_count_max >= maxLimitBreak);

		bool bRarityOver = false;
		// With WARNING_RARITY_NUM at 3, any material of three or more stars raises the rarity
		// warning.
		if(m_maxRarity >= EquipMixReady.WARNING_RARITY_NUM){
			bRarityOver = true;
		}
		if (null == m_confirm)
		{
			// Loaded from Resources on first use, kept for later presses, and destroyed in
			// OnDestroy.
			GameObject DlgMix = Instantiate(Resources.Load("UI/Common/PopupEquipMix01")) as GameObject;
			m_confirm = DlgMix.GetComponent<EquipMixConfirm>();
		}

        m_confirm.Init(m_selectList.Select(x => x.m_equip).ToList(), bRarityOver, bFameMatch, bOverLVCap, bMixOverLimitBreak, bLimitBreak, OnConfirmResult);
	}

	/**
	 * 確認結果
	 */
	private void OnConfirmResult(EAction result)
	{
		// Only ePROGRESS goes on to the request; any other result just leaves the selection as it
		// is.
		if (result == EAction.ePROGRESS)
		{
			OnButtonExec();
		}
	}

	/**
	 * 強化実行
	 */
	void OnButtonExec()
	{
		UserEquipItem mixBase = m_baseStatus.GetBaseEquip();

		// Sends the base ID cast to int and the material IDs in selection order.
		long[] mix = m_selectList.Select(value => value.m_equip.GetID()).ToArray();

		NetworkManager.InventoryComposeEquipForge((int)mixBase.m_userData.id, mix, MixApiResult);
	}

	private void MixApiResult(EAction result)
	{
        // Any result other than ePROGRESS leaves the screen and the selection untouched.
        if(result != EAction.ePROGRESS){
            return;
        }

		UserEquipItem mixBase = m_baseStatus.GetBaseEquip();
		// The materials and the refreshed base are captured now, because Reset runs after the out
		// animation and clears the selection.
		UserEquipItem[] afterEquips = m_selectList.Select(value => value.m_equip).ToArray();

        UserEquipItem afterEquip = UserEquipItem.Find(mixBase.m_userData.id);

		m_readyPopup.OutPopup();
		OutMixWindow(
			()=>{
				Reset();
				SetEquipBase(afterEquip);
			}
		);
        // Defaults to eLV1 unless the response carries a positive forge value, which is cast
        // straight to the enum.
        EquipMixCardGet.ESuccess success = EquipMixCardGet.ESuccess.eLV1;
        if (GameStateManager.ResData.api != null
            && GameStateManager.ResData.api.compose_result != null
            && GameStateManager.ResData.api.compose_result.forge > 0)
        {
            success = (EquipMixCardGet.ESuccess)GameStateManager.ResData.api.compose_result.forge;
        }

        m_rootManager.ExecMix(
            mixBase,
            afterEquip,
            afterEquips,
            success,
            () =>
            {
				// The mix window comes back only after the result animation finishes.
				InMixWindow();
            }
        );
	}

	/**
	 	ウィンドウ切り替え
	 */
	public void ChangeBaseWindow()
	{
		if(m_animMixWindow != null){
			// The selection is cleared before leaving, so its totals don't carry over to another
			// base.
			OnSelectReset();

			m_animMixWindow.PlayOutAnimation();
			StartCoroutine(GameStateManager.CheckAnimationEnd(m_animMixWindow, () => { InBaseWindow(); }));
		}
	}
	public void ChangeMixWindow()
	{
		if(m_animBaseWindow != null){
			m_animBaseWindow.PlayOutAnimation();
			StartCoroutine(GameStateManager.CheckAnimationEnd(m_animBaseWindow, () => { InMixWindow(); }));
		}
	}

	public void InMixWindow()
	{
		if(m_animMixWindow != null){
			m_animMixWindow.gameObject.SetActive(true);
			m_animMixWindow.PlayInAnimation();

			m_animBaseWindow.gameObject.SetActive(false);
		}
	}
	public void OutMixWindow(System.Action endAction = null)
	{
		if(m_animMixWindow != null){
			m_animMixWindow.PlayOutAnimation();

			// Without a callback the animation plays, but nothing waits for it to end.
			if(endAction != null){
				StartCoroutine(GameStateManager.CheckAnimationEnd(m_animMixWindow, endAction));
			}
		}
	}
	public void InBaseWindow()
	{
		if(m_animBaseWindow != null){
			m_animBaseWindow.PlayInAnimation();
			m_animBaseWindow.gameObject.SetActive(true);

			m_animMixWindow.gameObject.SetActive(false);
		}
	}
	public void OutBaseWindow()
	{
		if(m_animBaseWindow != null){
			m_animBaseWindow.PlayOutAnimation();
		}
	}

	void OnDestroy()
	{
		// Destroys the dialogs this component created at run time so they don't outlive the
		// screen.
		if (null != m_confirm)
		{
			GameObject.Destroy(m_confirm.gameObject);
			m_confirm = null;
		}

		if (null != m_renkinAddDiag) {
			GameObject.Destroy(m_renkinAddDiag.gameObject);
			m_renkinAddDiag = null;
		}
	}
}

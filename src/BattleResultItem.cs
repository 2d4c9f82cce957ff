/*
 * Shows points, coins and the quest's dropped items, with an item boost panel when the drop data
 * has a bonus. Touch is disabled in Start. OnInAnimEnd spawns one box per drop with delays growing
 * by 0.2 s and counts them in m_animCount. Each OnBoxAnimEnd counts down until all boxes are done;
 * then the step becomes RESULT_WAIT, touch is re-enabled, and Next starts returning false.
 */
using UnityEngine;
using System.Collections.Generic;

//バトルリザルトのアイテム表示ならし
public class BattleResultItem : BattleResultBase
{
	//ポイント取得量
	public UILabel m_point;
	//コイン取得量
	public UILabel m_coin;
	//GridList
	public UIGrid m_gridItemList;
	//Prefab(BattleResultItemBox)
	public BattleResultItemBox m_itemBox;
	//アイテムブースターのルート
	public GameObject m_bonusRoot;
	//アイテムブーストレート
	public UILabel m_bonusRate;
	//アイテムブーストのアイコン
	public UITexture m_bonusIcon;

	private float delayTimeSec = 0.0f;                              // グリッド時間ディレイ設定
	private float delaySpanSec = 0.2f;                              // グリッド時間ディレイ設定
	private int m_animCount;     //Boxアニメカウント用
	private enum RESULT_STEP
	{
		RESULT_START_ANIM,
		RESULT_WAIT,

		MAX_NUM
	}
	/// <summary>
	/// Starts at RESULT_START_ANIM, the enum's default value.
	/// </summary>
	private RESULT_STEP m_step;
	void Start()
	{
		m_resultManager.DisableTouchScreen ();

		int point = 0;
		int coin = 0;
		if (GameStateManager.Quest.drop2 != null && GameStateManager.Quest.drop2.item != null) {
			foreach (QuestItemInfo info in GameStateManager.Quest.drop2.item) {
				// cn 7 fills the point label and cn 8 the coin label; a later entry with the same
				// cn overwrites the earlier one.
				switch (info.cn) {
				case 7:
					point = info.count;
					break;
				case 8:
					coin = info.count;
					break;
				}
			}
		}

		//アイテムブーストの初期化
		m_bonusRoot.SetActive(false);
		if (GameStateManager.Quest.drop2 != null && GameStateManager.Quest.drop2.bonus != null)
		{
			InitBonus ();
		}

		SetPoint (point);
		SetCoin (coin);
	}

	//アイテムブーストを設定
	private void InitBonus()
	{
		if(GameStateManager.Quest.drop2.bonus == null)
		{
			return;
		}
		//表示ウィンドウ
		m_bonusRoot.SetActive(true);

		//割合計算
		float rate = GameStateManager.Quest.drop2.bonus.power / 10000.0f;

		// Decimal places follow the power value: 12500 shows 1.25 (F2), 15000 shows 1.5 (F1), and
		// 20000 shows 2 (F0).
		int roundCheck = GameStateManager.Quest.drop2.bonus.power;

		//小数点の表示桁数
		if (0 < roundCheck % 1000)
		{
			m_bonusRate.text = rate.ToString("F2");
		}
		else if (0 < roundCheck % 10000)
		{
			m_bonusRate.text = rate.ToString ("F1");
		}
		else
		{
			m_bonusRate.text = rate.ToString ("F0");
		}

		AttachAssetBundleTexture.Set (m_bonusIcon, GameStateManager.GetItemIconTexturePath (GameStateManager.Quest.drop2.bonus.icon_cn));
	}

	//ゲート待ち
	public void OnInAnimEnd()
	{
		List<BattleResultItemBox.BoxInfo> itemInfoList = m_resultManager.GetDropItemList ();
		// With no drops, the wait step and touch are set here, since no box will call
		// OnBoxAnimEnd.
		if (itemInfoList.Count <= 0)
		{
			m_step = RESULT_STEP.RESULT_WAIT;
			m_resultManager.EnableTouchScreen ();
			return;
		}

		//インスタンス生成＆情報を突っ込み
		foreach (BattleResultItemBox.BoxInfo itemInfo in itemInfoList)
		{
			BattleResultItemBox itembox = CreateBoxObject();
			itembox.SetParam (itemInfo);
		}

		//再配置
		m_gridItemList.Reposition();
       	m_gridItemList.enabled = true;
	}

	//次に進める？
	public override bool Next()
	{
		// True while boxes are still animating, false from RESULT_WAIT on.
		if (m_step != RESULT_STEP.RESULT_WAIT)
		{
			return true;
		}
		return false;
	}

	//Box演出経過通知
	public void OnBoxAnimEnd()
	{
		m_animCount--;
		if (m_animCount <= 0)
		{
			m_step = RESULT_STEP.RESULT_WAIT;
			m_resultManager.EnableTouchScreen();
		}
	}

	//Boxを生成
	public BattleResultItemBox CreateBoxObject()
	{
		BattleResultItemBox obj = NGUITools.AddChild (m_gridItemList.gameObject, m_itemBox.gameObject).GetComponent<BattleResultItemBox>();
		// Each box starts later than the previous one: 0, 0.2, 0.4 s and so on.
		StartCoroutine (obj.DelayActive(delayTimeSec));
		//次のBoxのディレイ時間
		delayTimeSec += delaySpanSec;

		// Matched by one OnBoxAnimEnd call per box.
		m_animCount++;
		return obj;
	}

	//ポイント設定
	public void SetPoint(int point)
	{
		m_point.text = point.ToString ();
	}

	//コイン設定
	public void SetCoin(int coin)
	{
		m_coin.text = coin.ToString ();
	}
}

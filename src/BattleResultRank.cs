/*
 * Drives the rank-point part of the battle result screen. Start fills in the battle bonus list,
 * the point labels and the rank labels. Touch and animation callbacks then move a step machine
 * from the intro animation, through a point-count animation and optional rank-up popups, to a wait
 * state. OnInEnd starts the PointUpdate coroutine, OnTouch can cut either animation short, and
 * Next reports false once the wait step is reached. m_runkupPopup is filled by InitRankParam only
 * on a rank-up, and it decides whether the popup step shows anything or falls straight through to
 * waiting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class BattleResultRank : BattleResultBase
{
	/// <summary>
	/// Steps are meant to advance in declaration order, and SetStep ignores a request for the step
	/// already current.
	/// </summary>
	private enum RESULT_STEP
	{
		RESULT_START_ANIM,
		RESULT_POINT_COUNT,
		RESULT_POPUP,
		RESULT_WAIT,
		MAX_NUM,
	};
	
	/// <summary>
	/// One row passed to BattleResultBonus.SetClear: an achieve entry, its point rate and whether a
	/// cleared bonus result matched it.
	/// </summary>
	public class BattleBonusInfo
	{
		public BattleBonusInfo(Master.Achieve achieve, int rate, bool isClear)
		{
			m_achieve = achieve;
			m_rate = rate;
			m_isClear = isClear;
		}
		
		public Master.Achieve m_achieve;
		public int m_rate;
		public bool m_isClear;
	}
	//!< バトルボーナスのポイント加算値（仮で20%UP）
	private const int BATTLE_BONUS_POINT_RATE = 20;

	//!< アニメーション秒
	private const float POINT_ADD_ANIMATION_SEC = 1.0f;
	
	public UILabel			m_sRank;					//!< ランク
	public UILabel			m_sNextRankEXP;				//!< 次のランクまでの経験値
	public UISprite			m_sNextRankEXPNone;			//!< ランクMAX時の「----」用DIVISIOΝ
	public UILabel			m_sGetPoint;				//!< 基礎獲得ランクポイント
	public GameObject		m_sBonusObj;				//!< ボーナス加算値オブジェクト
	public UILabel			m_sBonusPer;				//!< ボーナス加算値
	public UILabel			m_sTotalGetPoint;			//!< 総獲得ランクポイント
	public UILabel			m_sPossesPoint;				//!< 総保持ランクポイント
	public GameObject		m_RankUpMessager;			//!< ランクアップメッセージ
	public BattleResultBonus m_battleResultBonus;		//!< バトルボーナス
	public AnimationController m_animCtrl;				//!< アニメコントローラー
	public TutorialMessageWindow m_tutorialMessage; 	//!< チュートリアルメッセージ

	RESULT_STEP				m_step = RESULT_STEP.RESULT_START_ANIM;

	/// <summary>
	/// Rank-up messages queued by InitRankParam; an empty list makes the popup step pass straight
	/// to waiting.
	/// </summary>
	List<string>			m_runkupPopup = new List<string>();

	int						m_basePoint;				//!< 基礎獲得ポイント
	int						m_getPoint;					//!< 最終獲得ポイント

	/// <summary>
	/// Progress of the point count from 0 to 1; OnTouch sets it to 1 so PointUpdate's loop ends
	/// early.
	/// </summary>
	float					m_animRate;					//!< アニメーション比率

	// Use this for initialization
	void Start ()
	{
		// Touch stays disabled until PointUpdate finishes and re-enables it.
		m_resultManager.DisableTouchScreen();

		// バトルボーナスセット
		Master.BattleInfo info = m_resultManager.GetBattleInfo();
		BattleResultParam.BattleBonusResult[] bonus = m_resultManager.GetBattleBonusResult();
		List<BattleResultRank.BattleBonusInfo> bonusList = GetBattleBonusCheckList(info.achieve, bonus);
		m_battleResultBonus.SetClear(bonusList);

		// ポイントセット
		int getBasePoint = 0;
		int getPoint = 0;
		int getRate = 0;
		int possesPoint = GameStateManager.Inventory.GetItemCount(7);

		QuestRewardItem point = null;

		// The first reward entry whose cn is 7 supplies the points; with none, all three values
		// stay 0 and the bonus label is hidden.
		if (GameStateManager.Quest.reward != null && GameStateManager.Quest.reward.item != null) {
			point = GameStateManager.Quest.reward.item.FirstOrDefault (x => x.cn == 7);
		}
		if (point != null) {
			getPoint = point.count;

			// count is shown as the final total while bonus.before and bonus.power give the base
			// and the percentage; without bonus data the base equals the total and the rate stays
			// 0.
			if (point.bonus != null) {
				getBasePoint = point.bonus.before;
				getRate = point.bonus.power;
			}
			else {
				getBasePoint = getPoint;
			}
		}

		SetPointParam(getBasePoint, getPoint, getRate, possesPoint);

		if (GameStateManager.ResData != null)
		{
			InitRankParam (GameStateManager.User.status.rank_exp, getPoint);
		}
	}

	/// <summary>
	/// ステップ設定
	/// </summary>
	/// <param name="step"></param>
	void SetStep(RESULT_STEP step)
	{
		// The early return means re-entering the current step, as PointUpdate does after a touch
		// skip, has no effect.
		if (m_step == step)
			return;
		
		m_step = step;
		switch (m_step)
		{
		case RESULT_STEP.RESULT_POPUP:
			// With no rank-up messages the popup step moves on to RESULT_WAIT within the same
			// call.
			if (m_runkupPopup.Count <= 0)
				SetStep(RESULT_STEP.RESULT_WAIT);
			break;
		}
	}

	/// <summary>
	/// タッチ処理  
	/// </summary>
	public override void OnTouch()
	{
		// ポイント獲得アニメーション終了
		if (m_step == RESULT_STEP.RESULT_START_ANIM || m_step == RESULT_STEP.RESULT_POINT_COUNT)
		{
			// A touch during the intro forces that animation to its end before the count is
			// skipped.
			if (m_step == RESULT_STEP.RESULT_START_ANIM)
			{
				m_animCtrl.SetInAnimEnd();
			}

			// A rate of 1 makes PointUpdate's loop exit at its next check and write the final
			// values.
			m_animRate = 1.0f;
			SetStep(RESULT_STEP.RESULT_POPUP);
		}
		// ランクアップポップ
		else if (m_step == RESULT_STEP.RESULT_POPUP)
		{
			// With no popups queued, the touch ends this screen by moving to RESULT_WAIT and
			// calling OnNext on the result manager.
			if (m_runkupPopup.Count <= 0)
			{
				SetStep(RESULT_STEP.RESULT_WAIT);
                GetResultManager().OnNext();
				return;
			}

            //チュートリアル用
            PopupUnlock.CreateRankupPopup(m_runkupPopup, (act) =>
            {
                // At rank 2 or lower a tutorial message follows the popups, and the step only
                // advances when that message closes.
                if (GameStateManager.User.status.rank <= 2)
                {
                    string[] message = TextManager.GetSplit(ETextType.tutorial, 12);
                    m_tutorialMessage.Init(message, () =>
                        {
                            SetStep(RESULT_STEP.RESULT_WAIT);
                            GetResultManager().OnNext();
                        }
                    );
                }
                else
                {
                    SetStep(RESULT_STEP.RESULT_WAIT);
                    GetResultManager().OnNext();
                }
                return;
            }
            );
		}
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了=false</returns>
	public override bool Next()
	{
		bool ret = true;

		// True while animations or popups are pending; false only in RESULT_WAIT.
		if (m_step == RESULT_STEP.RESULT_WAIT)
		{
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// インアニメーション終了
	/// </summary>
	public void OnInEnd()
	{
		// Called when the in-animation ends; the coroutine itself moves on to the popup step when
		// it finishes.
		SetStep(RESULT_STEP.RESULT_POINT_COUNT);
		StartCoroutine(PointUpdate());
	}

	/// <summary>
	/// ポイント更新
	/// </summary>
	public IEnumerator PointUpdate()
	{
		while (m_animRate < 1.0f)
		{
			// Adds 1/60 per yielded frame, so with POINT_ADD_ANIMATION_SEC at 1 the count takes 60
			// frames whatever the frame rate.
			m_animRate += 1.0f / (60.0f * POINT_ADD_ANIMATION_SEC);
			m_animRate = Mathf.Min(m_animRate, 1.0f);

			// The base counts down while the total counts up; with base 100 and total 120 the
			// first frame shows 98 and 2 after truncation.
			float base_point = m_basePoint * (1.0f - m_animRate);
			float total_point = m_getPoint * m_animRate;
			m_sGetPoint.text = ((int)base_point).ToString();
			m_sTotalGetPoint.text = ((int)total_point).ToString();

			yield return true;
		}

		// Written here as well because the loop never runs when a touch has already set the rate
		// to 1.
		m_sGetPoint.text = "0";
		m_sTotalGetPoint.text = m_getPoint.ToString();
		SetStep(RESULT_STEP.RESULT_POPUP);
		
		m_resultManager.EnableTouchScreen();
	}

	/// <summary>
	/// 基礎ポイント表示
	/// </summary>
	/// <param name="basePoint">基礎ポイント</param>
	/// <param name="getPoint">獲得ポイント</param>
	/// <param name="bonusRate">ボーナス割合</param>
	/// <param name="totalPoint">総ポイント</param>
	public void SetPointParam(int basePoint, int getPoint, int bonusRate, int totalPoint)
	{
		m_sGetPoint.text = basePoint.ToString();
		// The bonus object is shown only for a positive rate, so 20 is shown as "20%".
		if (bonusRate > 0)
		{
			m_sBonusPer.text = bonusRate.ToString() + "%";
			m_sBonusObj.SetActive(true);
		}
		else
		{
			m_sBonusObj.SetActive(false);
		}
		// The total starts at 0 and is counted up by PointUpdate; the held total is shown as
		// given.
		m_sTotalGetPoint.text = "0";
		m_sPossesPoint.text = totalPoint.ToString();

		m_basePoint = basePoint;
		m_getPoint = getPoint;
		m_animRate = 0;
	}

	/// <summary>
	/// 次のランクまでの経験値を表示
	/// </summary>
	public void InitRankParam(int totalPoint, int getPoint)
	{
		int exp = QuestManager.LastUserStatus.rank_exp;
		Master.UserRankInfo info = MasterData.User.FindExp(exp);
		// A rank-up is detected when next is positive and the post-quest total minus the old
		// rank's base exp reaches it; e.g. info.exp 100, next 50 and total 160 give 60, which is
		// at least 50.
		int next = MasterData.User.FindRankNextExp(info.rank);
		//GameStateManager.User.status.rank_expはクエスト完了後のため増加ポイントがあらわれてしまうのでLastUserStatusを使用

		if (next > 0 && next <= totalPoint - info.exp)
		{
			//ランクアップした

			Master.UserRankInfo status = MasterData.User.FindExp(totalPoint);
			// The rank comes from the post-quest total, so a jump of several ranks shows the final
			// one.
			m_sRank.text = status.rank.ToString();

			if (status.rank < MasterData.User.rank_max)
			{
				int unlockNextExp = MasterData.User.FindRankNextExp(status.rank);
				m_sNextRankEXP.text = unlockNextExp.ToString();
				m_sNextRankEXP.gameObject.SetActive(true);
				m_sNextRankEXPNone.gameObject.SetActive(false);
			}
			else
			{
				m_sNextRankEXP.gameObject.SetActive(false);
				m_sNextRankEXPNone.gameObject.SetActive(true);
			}

			//ポップアップ
			m_runkupPopup.Add("APが全回復");
			
			// AP and friend increases are the differences between the new and old rank entries;
			// the AP line takes its after value from the user's current AP max.
			int apAdd = status.ap_max - info.ap_max;
			if (apAdd > 0)
				m_runkupPopup.Add(string.Format("AP最大値が{0}上昇（{1}→{2}）", apAdd, GameStateManager.User.status.ap.max - apAdd, GameStateManager.User.status.ap.max));
			int friendAdd = status.friend_max - info.friend_max;
			if (friendAdd > 0)
			
				m_runkupPopup.Add(string.Format("フレンド枠最大値が{0}上昇（{1}→{2}）", friendAdd, status.friend_max - friendAdd, status.friend_max));

			m_RankUpMessager.SetActive(true);
			Sound_Manager.SE.PlaySE(ESEBattleKind.eRANK_UP);
		}
		else
		{
			m_sRank.text = info.rank.ToString();

			if (info.rank < MasterData.User.rank_max)
			{
				// Remaining exp is next minus the progress within the old rank after this battle;
				// e.g. exp 120, getPoint 10, info.exp 100 and next 50 give 50 − 30 = 20.
				m_sNextRankEXP.text = (next - (exp + getPoint - info.exp)).ToString();
				m_sNextRankEXP.gameObject.SetActive(true);
				m_sNextRankEXPNone.gameObject.SetActive(false);
			}
			else
			{
				m_sNextRankEXP.gameObject.SetActive(false);
				m_sNextRankEXPNone.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// バトルボーナスリストを獲得するためのリスト作成
	/// </summary>
	List<BattleResultRank.BattleBonusInfo> GetBattleBonusCheckList(Master.Achieve[] achieveList, BattleResultParam.BattleBonusResult[] bonusResult)
	{
		// Builds one entry per achieve in the same order. isClear is true if any cleared result
		// has a bonusId equal to the achieve's cn, and every entry gets BATTLE_BONUS_POINT_RATE.
		List<BattleResultRank.BattleBonusInfo> retList = new List<BattleResultRank.BattleBonusInfo>();

		foreach (var achieve in achieveList)
		{
			bool checkFlag = false;

			// 達成判定
			foreach (var res in bonusResult)
			{
				if (res.clear == true)
				{
					if ((int)res.bonusId == achieve.cn)
					{
						checkFlag = true;
						break;
					}
				}
			}
			
			// バトルボーナス情報追加
			retList.Add(new BattleResultRank.BattleBonusInfo(achieve, BATTLE_BONUS_POINT_RATE, checkFlag));
		}

		return retList;
	}
}

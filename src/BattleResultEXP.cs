/*
 * Runs the experience part of the battle result as a step machine driven by Update and OnTouch.
 * Start disables screen touch and shows the boost labels that apply. It fills each status slot
 * from the party and the party snapshot stored in QuestManager, and queues an unlock message for
 * each ability whose level changes with the friendly value. Update then runs the gauges until they
 * finish, waits for touches through the level-up screens when any character levelled, shows the
 * queued popups one after another, and re-enables touch. m_step is the state shared by Update,
 * OnTouch, CreateFriendlyPopup and Next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バトルリザルト 経験値シーケンサ
/// </summary>
public class BattleResultEXP : BattleResultBase
{
    /// <summary>
    /// Filled with a multiplier taken from a power value divided by 10000; power 15000 gives 1.5
    /// and 20000 gives 2.
    /// </summary>
    private const string EXP_BOOST_FORMAT = "経験値{0}倍！";

    /// <summary>
    /// パーティキャラステータスオブジェクトのリンク
    /// </summary>
    public BattleResultCharaStatus[] m_asCharaStatusList;
    public BattleResultLevelupGroup m_levelupManager;

    /// <summary>
    /// 獲得EXP表示ラベル
    /// </summary>
    public UILabel m_sGetEXP;

    /// <summary>
    /// Pairs a label with the root object that must be activated for the label to be seen.
    /// </summary>
    [Serializable]
    public class BoostLabel
    {
        public UILabel m_label;
        public GameObject m_root;
    }

    public BoostLabel m_boostEXP;
    public BoostLabel m_benedictionEXP;
    public BoostLabel m_campaignEXP; //イベントによる経験値獲得ラベル


    /// <summary>
    /// 味方パーティの情報リスト
    /// </summary>
    private List<UserCharacterInfo> m_partyChara;
    /// <summary>
    /// Unlock messages collected in Start and shown one per popup by CreateFriendlyPopup.
    /// </summary>
    private List<string> m_friendlyPopupList;

    /// <summary>
    /// パーティ人数
    /// </summary>
    private enum BATTLE_RESULT_PARTY
    {
        PARTY_MEMBER_1 = 0,
        PARTY_MEMBER_2,
        PARTY_MEMBER_3,
        PARTY_MEMBER_4,
        SUB_PARTY_MEMBER_1,
        SUB_PARTY_MEMBER_2,

        /// <summary>
        /// Equals 6, the number of member slots listed above.
        /// </summary>
        PARTY_MEMBER_NUM,
    }

    /// <summary>
    /// サブフェーズ
    /// </summary>
    private enum BATTLE_RESULT_STEP
    {
        CHARA_RESULT_INIT = 0,     //リザルト用初期化処理
        CHARA_RESULT,              //リザルト演出実行
        LEVELUP_INIT,              //経験値からのキャラレベルUP演出初期化処理
        LEVELUP,                   //経験値からのキャラレベルUP演出実行
        FRIENDRY_INIT,             //友好度イベント初期化
        FRIENDRY,                  //友好度イベント実行
        END_INIT,                  //runitem終了による経験値加算待ち
        END,                       //ビヘイビア終了
        BATTLE_RESULT_MAX
    }

    /// <summary>
    /// Current sub-phase; it starts at CHARA_RESULT_INIT, every transition moves forward, and it
    /// ends at END.
    /// </summary>
    private BATTLE_RESULT_STEP m_step;


    void Start()
    {
        m_step = BATTLE_RESULT_STEP.CHARA_RESULT_INIT;
        m_friendlyPopupList = new List<string>();
        m_resultManager.DisableTouchScreen();
        m_partyChara = m_resultManager.GetPartyChara();

        //経験値ブーストの適用
        BoostData boost = GameStateManager.Boost.Find((int)EBoostType.eBATTLE_EXP);
        // The boost counts only while its close date has not passed.
        if (boost != null && !GameStateManager.CheckCloseDate(boost.close_date))
        {
            m_boostEXP.m_root.SetActive(true);
            m_boostEXP.m_label.text = string.Format(EXP_BOOST_FORMAT, ((decimal)boost.power / 10000));
        }

        //祝福の加護による経験値アップ
        if (QuestManager.LastBenedictionInfo != null && 0 < QuestManager.LastBenedictionInfo.count && GameStateManager.GetBenedictionEffect(QuestManager.LastBenedictionInfo.cn) == EBenedictionEffect.eEXP_UP)
        {
            // Applies only when the last benediction has a positive count and its effect is EXP
            // up; the multiplier comes from the master entry, not from the quest info.
            Master.BenedictionInfo benediction = MasterData.Benediction.Find(QuestManager.LastBenedictionInfo.cn);
            m_benedictionEXP.m_root.SetActive(true);
            m_benedictionEXP.m_label.text = string.Format(EXP_BOOST_FORMAT, ((decimal)benediction.power / 10000));
        }

		if (GameStateManager.EventData != null) {
			Dictionary<ResponseEvent.EventStatus, DateTime> eventList = GameStateManager.EventData.GetEnableEventStatus(GameStateManager.GetServerDatetime());
			// Every enabled event with battle_fever rewrites the same label, so with several such
			// events the last one enumerated is shown.
			foreach (var kvPair in eventList) {
				if (kvPair.Key.battle_fever != null) {
					m_campaignEXP.m_label.text = string.Format (EXP_BOOST_FORMAT, ((decimal)kvPair.Key.battle_fever.rate / 10000));
					m_campaignEXP.m_root.SetActive (true);
				}
			}
		}

        //パーティメンバのキャラステータスを初期化
        int preMinLv = 0;//パーティ内の獲得経験値の最大値
        // Pairs each status slot with its index; slots whose index is within the party count get
        // that member, and the rest are set empty.
        foreach (KeyValuePair<int, BattleResultCharaStatus> charaElement in m_asCharaStatusList.Select((value, key) => new KeyValuePair<int, BattleResultCharaStatus>(key, value)))
        {
            if (charaElement.Key < m_partyChara.Count)
            {
                UserCharacterInfo memberChara = m_partyChara[charaElement.Key];

                // Snapshot of the same character from before the battle, matched by cn; when it is
                // missing the gain is skipped and the previous friendly value counts as 0.
                CharaInfo preCharaInfo = QuestManager.LastPartyCharaInfo.Find(x => x.cn == memberChara.m_userData.cn);
                //最大をキープ
                if (preCharaInfo != null)
                {
                    int gainExp = memberChara.m_userData.level_exp - preCharaInfo.level_exp;
                    // Keeps the largest experience gain among members; gains of 120 and 80 give
                    // 120, which SetEXP shows.
                    preMinLv = Mathf.Max(preMinLv, gainExp);
                }

                int preFriendly = preCharaInfo != null ? preCharaInfo.friendly : 0;
                // Clamped to 0..FRIENDLY_MAX before it is compared with the old value in the
                // ability lookups below.
                int nowFriendly = Mathf.Min(Mathf.Max(memberChara.m_userData.friendly, 0), GameDefine.FRIENDLY_MAX);
                int addFriendly = nowFriendly - preFriendly;

                charaElement.Value.InitParam(memberChara, preCharaInfo);

                //スキルレベルアップをチェック
                List<Master.AbilityInfo> abiList = memberChara.GetAbilityList();
                foreach (Master.AbilityInfo abi in abiList)
                {
                    // An ability whose level at the old friendly value differs from its level at
                    // the new one queues its unlock message; if either lookup returns null, no
                    // message is made.
                    Master.AbilityLevelInfo preAbiLv = abi.GetAbilityLevel(preFriendly);
                    Master.AbilityLevelInfo nextAbiLv = abi.GetAbilityLevel(nowFriendly);
                    if (preAbiLv != null && nextAbiLv != null && preAbiLv.level != nextAbiLv.level)
                    {
                        string msg = UnlockManager.GetUnlockMessageAbility(memberChara.m_masterData, abi, preFriendly, nowFriendly);
                        m_friendlyPopupList.Add(msg);
                    }
                }
            }
            else
            {
                charaElement.Value.SetEmpty();
            }
        }

        //キャラレベル表示
        SetEXP(preMinLv);
    }
    /// <summary>
    /// After the first block this is not an if-else chain, so one frame can pass through several
    /// steps. When both gauges finish and no character levelled, the step goes from LEVELUP_INIT to
    /// FRIENDRY_INIT to FRIENDRY. With no popups queued, CreateFriendlyPopup sets END_INIT, so
    /// touch is re-enabled and END is reached in that same frame.
    /// </summary>
    void Update()
    {
        if (m_step == BATTLE_RESULT_STEP.CHARA_RESULT_INIT)
        {
            m_step = BATTLE_RESULT_STEP.CHARA_RESULT;
        }
        else if (m_step == BATTLE_RESULT_STEP.CHARA_RESULT)
        {
            bool updateExpFinish = UpdateGaugeEXP(false);
            bool updateFavFinish = UpdateGaugeFav(false);
            if (updateExpFinish && updateFavFinish)
            {
                m_step = BATTLE_RESULT_STEP.LEVELUP_INIT;
            }
        }

        // With level-ups the step stays at LEVELUP_INIT until OnTouch brings in the level-up
        // screens.
        if (m_step == BATTLE_RESULT_STEP.LEVELUP_INIT && m_resultManager.GetLvUpCharaList().Count <= 0)
        {
            m_step = BATTLE_RESULT_STEP.FRIENDRY_INIT;
        }

        if (m_step == BATTLE_RESULT_STEP.FRIENDRY_INIT)
        {
            m_step = BATTLE_RESULT_STEP.FRIENDRY;
            CreateFriendlyPopup(EAction.eNONE);
        }

        if (m_step == BATTLE_RESULT_STEP.END_INIT)
        {
            m_resultManager.EnableTouchScreen();
            m_step = BATTLE_RESULT_STEP.END;
        }
    }

    /// <summary>
    /// Passes itself as the callback to PopupManager.Create, so each callback call shows the next
    /// message; once the list count is 0 it moves to END_INIT, which Update turns into END.
    /// </summary>
    public void CreateFriendlyPopup(EAction act)
    {
        if (m_friendlyPopupList.Count() <= 0)
        {
            m_step = BATTLE_RESULT_STEP.END_INIT;
            return;
        }

        PopupManager.Create(m_friendlyPopupList.Dequeue(), CreateFriendlyPopup, ESEMenuKind.eWINDOW_OPEN);
    }

    /// <summary>
    /// タッチ処理受付
    /// </summary>
    public override void OnTouch()
    {
        // Touches matter in three steps. In CHARA_RESULT they skip the gauges to their end. At
        // LEVELUP_INIT they bring in the level-up group. At LEVELUP they page through it until its
        // Next returns false, then dismiss it and go on to the friendly popups.
        switch (m_step)
        {
            case BATTLE_RESULT_STEP.CHARA_RESULT:
                bool updateExpFinish = UpdateGaugeEXP(true);
                bool updateFavFinish = UpdateGaugeFav(true);
                break;

            case BATTLE_RESULT_STEP.LEVELUP_INIT:
                m_levelupManager.BllingIn();
                m_step = BATTLE_RESULT_STEP.LEVELUP;
                break;

            case BATTLE_RESULT_STEP.LEVELUP:
                if (m_levelupManager.Next())
                {
                    m_levelupManager.OnTouch();
                }
                else
                {
                    m_levelupManager.Dismiss();
                    m_step = BATTLE_RESULT_STEP.FRIENDRY_INIT;
                }
                break;
        }
    }

    /// <summary>
    /// 次のシーケンサを起動する
    /// </summary>
    /// <returns>true::次へ false::ステイ</returns>
    public override bool Next()
    {
        // Returns true for every step except END.
        return m_step != BATTLE_RESULT_STEP.END ? true : false;
    }



    /// <summary>
    /// 獲得EXPの設定
    /// </summary>
    public void SetEXP(int exp)
    {
        m_sGetEXP.text = exp.ToString();
    }



    /// <summary>
    /// 獲得EXPの更新
    /// </summary>
    public bool UpdateGaugeEXP(bool isSkip = false)
    {
        bool updateFinish = true;

        for (int i = 0; i < m_asCharaStatusList.Length; ++i)
        {
            if (m_asCharaStatusList[i] != null)
            {
                // The call comes before && so every slot is updated on each pass even after one
                // has reported it is not finished; the result is true only when all non-null slots
                // are finished.
                updateFinish = m_asCharaStatusList[i].UpdateExp(isSkip) && updateFinish;
            }
        }
        return updateFinish;
    }

    /// <summary>
    /// フレンド度の更新
    /// </summary>
    public bool UpdateGaugeFav(bool isSkip = false)
    {
        bool updateFinish = true;

        for (int i = 0; i < m_asCharaStatusList.Length; ++i)
        {
            if (m_asCharaStatusList[i] != null)
            {
                // Same ordering as UpdateGaugeEXP, applied to the friendly gauge.
                updateFinish = m_asCharaStatusList[i].UpdateFav(isSkip) && updateFinish;
            }
        }
        return updateFinish;
    }

    public List<string> GetFriendlyPopupList()
    {
        List<string> friendlyPopupList = new List<string>();
        foreach (UserCharacterInfo chara in m_resultManager.GetPartyChara())
        {
        }
        return friendlyPopupList;
    }
}

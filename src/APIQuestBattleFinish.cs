/*
 * Builds the end-of-battle requests for quest battles. APIBattleFinish packs party, assist, drop,
 * consumed item, friend and achievement data into a private Info and posts it to
 * quest/BattleFinish. Its Receive then merges the returned quest data and ranking into
 * GameStateManager. APIBattleFinishMission posts per-battle counters, plus lists built from the
 * BattleMissionEnemyInfo, BattleMissionChainInfo and BattleMissionConditionInfo classes, to
 * quest/BattleFinishMission. Each request needs its Init before GetResJson serializes the Info
 * object with LitJson.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIBattleFinish : APIBase
{
    class Info
    {
        /// <summary>
        /// assist is created so Init can set its fields directly. The drop2 and use defaults are
        /// replaced by whatever Init receives, null included.
        /// </summary>
        public Info()
        {
            assist = new AssistUser();
            drop2 = new DropInfo();
            use = new UseInfo();
        }
        public class AssistUser
        {
            public int user_id { get; set; }
            public int npc_cn { get; set; }
        }

        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public int party_no { get; set; }
        public int wave_no { get; set; }
        public int clear_time { get; set; }
        public DropInfo drop2 { get; set; }
        public List<CatalogNo> achieve { get; set; }
        public UseInfo use { get; set; }
        public List<FavInfo> friendly { get; set; }
        public AssistUser assist { get; set; }
    }
    Info m_sInfo = new Info();

    public APIBattleFinish() : base() { }
    /// <summary>
    /// achievement comes in as plain ints and is wrapped into CatalogNo objects. clearTime and wave
    /// default to zero.
    /// </summary>
    public void Init(int cn, int no, int party, int assist, int npc, FavParamList fav = null, DropInfo drop = null, UseInfo use = null, List<int> achievement = null, int clearTime = 0, int wave = 0)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        m_sInfo.assist.user_id = assist;
        m_sInfo.assist.npc_cn = npc;
        // The argument replaces the constructor's empty DropInfo, so passing no drop sends drop2
        // as null.
        m_sInfo.drop2 = drop;
        m_sInfo.use = use;
        m_sInfo.party_no = party;
        m_sInfo.wave_no = wave;
        m_sInfo.clear_time = clearTime;

        // friendly keeps its earlier value when fav is null.
        if (fav != null) {
            m_sInfo.friendly = fav.friendly;
        }

        // Example: achievement {101, 205} becomes achieve [{cn:101},{cn:205}]. With null
        // achievement, achieve stays null, and an empty list gives an empty array.
        if (achievement != null) {
            m_sInfo.achieve = new List<CatalogNo>();
            for (int i = 0; i < achievement.Count; ++i) {
                CatalogNo ins = new CatalogNo();
                ins.cn = achievement[i];
                m_sInfo.achieve.Add(ins);
            }
        }
    }
    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/BattleFinish";
    }

    /// <summary>
    /// Merges the battle result into shared state instead of replacing it wholesale.
    /// </summary>
    public override IEnumerator Receive(ResponseData data)
    {
        // With no quest in the response, nothing is stored, not even the ranking.
        if (data.quest == null) {
            yield break;
        }

        // On the first result, the whole quest object is taken as is.
        if (GameStateManager.Quest == null) {
            GameStateManager.Quest = data.quest;
        }
        else {

            // Each part is replaced only when present, so missing parts keep their previous
            // values.
            if (data.quest.list != null) {
                GameStateManager.Quest.list = data.quest.list;
            }

            if (data.quest.drop2 != null) {
                GameStateManager.Quest.drop2 = data.quest.drop2;
            }

            if (data.quest.reward != null) {
                GameStateManager.Quest.reward = data.quest.reward;
            }

			// Ranking is updated only on this merge path. When Quest was null, the ranking in the
			// response is not stored.
			if (data.ranking != null) {
				GameStateManager.Ranking = data.ranking;
			}
        }

        yield break;
    }
}

// クエストミッション達成リクエスト用 構造体
public class BattleMissionEnemyInfo {
    // 討伐した敵タイプ
    public int type { get; set; }
    // 討伐数 同時討伐は非対応
    public int count { get; set; }
}

/// <summary>
/// Entries go into APIBattleFinishMission's chain list.
/// </summary>
public class BattleMissionChainInfo {
    // 何段コンボ時
    public int number { get; set; }
    // そのコンボを達成した回数
    public int count { get; set;}
}

/// <summary>
/// Entries go into APIBattleFinishMission's condition list.
/// </summary>
public class BattleMissionConditionInfo {
	// 動いた回数(移動距離じゃないよ)
	public int cn {get;set;}
    // その回数
    public int count { get; set; }
}

/// <summary>
/// Posts the battle's mission counters to quest/BattleFinishMission. Init takes every value in one
/// call, with no defaults.
/// </summary>
public class APIBattleFinishMission : APIBase
{
    class Info
    {
        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public int enemy_count { get; set; }
        public List<BattleMissionEnemyInfo> enemy_type { get; set; }
        public int drop_count { get; set; }
        public int use_herb_count { get; set; }
        public int use_panacea_count { get; set; }
        public int use_flick_count { get; set; }
        public int use_skill_count { get; set; }
        public List<BattleMissionChainInfo> chain { get; set; }
        public int weak_attack_count { get; set; }
        public int shield_defence_count { get; set; }
        public int shield_break_count { get; set; }
        public List<BattleMissionConditionInfo> condition { get; set; }
        public int jump_attack_count { get; set; }

        public class EnemyInfo
        {
            public int type { get; set; }
            public int count { get; set; }
        }

        public class ChainInfo
        {
            public int number { get; set; }
            public int count { get; set; }
        }

        public class ConditionInfo
        {
            public int cn { get; set; }
            public int count { get; set; }
        }
    }
    Info m_sInfo = new Info();

    public APIBattleFinishMission() : base() { }

    /// <summary>
    /// The three lists are stored as the caller's references, so changes made to them before
    /// GetResJson appear in the request. A null list is sent as null.
    /// </summary>
    public void Init(
        int cn, 
        int no,
        int enemyCount,
        List<BattleMissionEnemyInfo> enemyList,
        int dropCount,
        int herbCount,
        int panaceaCount,
        int flickCount,
        int skillCount,
        List<BattleMissionChainInfo> chainList,
        int weakAttackCount,
        int shieldDefenceCount,
        int shieldBreakCount,
        List<BattleMissionConditionInfo> conditionList,
        int jumpAttackCount
    ){
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        m_sInfo.enemy_count = enemyCount;
        m_sInfo.enemy_type = enemyList;
        m_sInfo.drop_count = dropCount;
        m_sInfo.use_herb_count = herbCount;
        m_sInfo.use_panacea_count = panaceaCount;
        m_sInfo.use_flick_count = flickCount;
        m_sInfo.use_skill_count = skillCount;
        m_sInfo.chain = chainList;
        m_sInfo.weak_attack_count = weakAttackCount;
        m_sInfo.shield_defence_count = shieldDefenceCount;
        m_sInfo.shield_break_count = shieldBreakCount;
        m_sInfo.jump_attack_count = jumpAttackCount;
        m_sInfo.condition = conditionList;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/BattleFinishMission";
    }
}

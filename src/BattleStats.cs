using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルの記録: the counts the battle keeps for the mission report (quest/BattleFinishMission),
/// the battle bonuses and the drop display. BattleMain clears it with Init when the battle starts.
/// </summary>
public class BattleStats : MonoBehaviour
{
	// 拾ったドロップの種類
	public enum EDropItemType
	{
		eGOLG,		// ゴルグ
		eALCHEMY,	// 錬金ポイント
	}

	public float BattleTime { get; set; }			// 戦闘時間 (秒)
	public int DamageNum { get; set; }				// 味方が受けたダメージ回数
	public int DeadNum { get; set; }				// 味方の戦闘不能数
	public int DefeatEnemyNum { get; set; }			// 撃破数
	public int WeakPointAttack { get; set; }		// 弱点攻撃ヒット数
	public int DirectAttackCount { get; set; }		// 突撃攻撃数
	public int ShieldGuardCount { get; set; }		// 盾で防いだ数
	public int ShieldBreakNum { get; set; }			// 敵の盾を壊した数
	public int UseFlickCount { get; set; }			// フリック使用数
	public int UseSkillCount { get; set; }			// 必殺技使用数
	public int GolgNum { get; set; }				// 拾ったゴルグ
	public int AlchemyNum { get; set; }				// 拾った錬金ポイント
	public int MaxChain { get; set; }				// 最大連携数
	public BattleCharacter.EDamageType LastDefeatType { get; set; }	// 最後に倒した攻撃

	public List<BattleMissionEnemyInfo> m_defeatEnemyInfoList = new List<BattleMissionEnemyInfo>();	// 倒した敵 (種類毎)
	public List<BattleMissionChainInfo> m_chainList = new List<BattleMissionChainInfo>();			// 連携 (段数毎)
	public List<BattleMissionConditionInfo> m_conditionList = new List<BattleMissionConditionInfo>();	// 状態異常 (種類毎、0は合計)

	public void Init()
	{
		BattleTime = 0.0f;
		DamageNum = 0;
		DeadNum = 0;
		DefeatEnemyNum = 0;
		WeakPointAttack = 0;
		DirectAttackCount = 0;
		ShieldGuardCount = 0;
		ShieldBreakNum = 0;
		UseFlickCount = 0;
		UseSkillCount = 0;
		GolgNum = 0;
		AlchemyNum = 0;
		MaxChain = 0;
		LastDefeatType = BattleCharacter.EDamageType.ePLAYER;
		m_defeatEnemyInfoList.Clear();
		m_chainList.Clear();
		m_conditionList.Clear();
	}

	// 倒した敵を記録 (enemy cn)
	public void AddDefeatEnemyInfo(int type)
	{
		BattleMissionEnemyInfo info = m_defeatEnemyInfoList.Find(x => x.type == type);
		if (info == null) {
			info = new BattleMissionEnemyInfo();
			info.type = type;
			m_defeatEnemyInfoList.Add(info);
		}
		info.count++;
	}

	// 状態異常にした回数を記録 (EStatusAilment, 0 for the total)
	public void AddConditionInfo(int cn)
	{
		BattleMissionConditionInfo info = m_conditionList.Find(x => x.cn == cn);
		if (info == null) {
			info = new BattleMissionConditionInfo();
			info.cn = cn;
			m_conditionList.Add(info);
		}
		info.count++;
	}

	// 連携を記録 (the chain length reached)
	public void AddChainInfo(int number)
	{
		BattleMissionChainInfo info = m_chainList.Find(x => x.number == number);
		if (info == null) {
			info = new BattleMissionChainInfo();
			info.number = number;
			m_chainList.Add(info);
		}
		info.count++;
		MaxChain = Mathf.Max(MaxChain, number);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル結果: the boxes dropped during the battle and, once the battle is won, which of the
/// battle's bonuses (Master.BattleInfo.achieve, EBattleAchieve) were achieved. BattleMain adds it to
/// itself; the result screen reads it through BattleResultManager.
/// </summary>
public class BattleResultParam : MonoBehaviour
{
	// ボーナス達成結果
	public class BattleBonusResult
	{
		public EBattleAchieve bonusId;
		public bool clear;
	}

	// 拾った宝箱のグレード (at most 4 a battle)
	public EDropGrade[] DropItem = new EDropGrade[4];

	private BattleBonusResult[] m_bonusList = new BattleBonusResult[0];

	/// <summary>
	/// Judges the battle's bonuses from BattleMain's record: time (within the rule's time limit),
	/// nobody down, the last enemy finished by a special attack, a shield broken, the longest chain
	/// (BattleDefine.scSpAttackRate has a rate for each chain step) and no damage taken.
	/// </summary>
	public void SetBattleResult()
	{
		BattleMain battleMain = GetComponent<BattleMain>();
		Master.BattleInfo battle = QuestManager.Battle;
		List<BattleBonusResult> list = new List<BattleBonusResult>();
		if (battle != null && battle.achieve != null && battleMain != null) {
			BattleStats stats = battleMain.m_battleStats;
			foreach (Master.Achieve achieve in battle.achieve) {
				BattleBonusResult result = new BattleBonusResult();
				result.bonusId = (EBattleAchieve)achieve.cn;
				switch (result.bonusId) {
				case EBattleAchieve.eTIME_BONUS:
					result.clear = (battle.rule != null && battle.rule.time_limit > 0 && stats.BattleTime <= battle.rule.time_limit);
					break;
				case EBattleAchieve.eNO_DEAD:
					result.clear = (stats.DeadNum == 0);
					break;
				case EBattleAchieve.eSKILL_FINISH:
					result.clear = (stats.LastDefeatType == BattleCharacter.EDamageType.ePLAYER_SP);
					break;
				case EBattleAchieve.eSHIELD_BREAK:
					result.clear = (stats.ShieldBreakNum > 0);
					break;
				case EBattleAchieve.eMAX_CHAIN:
					result.clear = (stats.MaxChain >= BattleDefine.scSpAttackRate.Length);
					break;
				case EBattleAchieve.eNO_DAMAGE:
					result.clear = (stats.DamageNum == 0);
					break;
				}
				list.Add(result);
			}
		}
		m_bonusList = list.ToArray();
	}

	public BattleBonusResult[] GetBattleBonusList()
	{
		return m_bonusList;
	}
}

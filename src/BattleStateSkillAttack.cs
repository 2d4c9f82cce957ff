using UnityEngine;

/// <summary>
/// 必殺技 (attack): after the cut-in (the battle back from eSP_ATTACK) the character plays its
/// skill motion and effect, and SKILL_HIT_TIME seconds later hits every enemy on the field as a
/// special attack: its attack times the skill level (1 to 3, from the gauge spent), the chain rate
/// (BattleDefine.scSpAttackRate) and the leader's skill bonus. A drain skill heals the character
/// by the damage dealt. It goes idle SKILL_END_TIME seconds after the start.
/// </summary>
public class BattleStateSkillAttack : BattleStateBase
{
	private const float SKILL_HIT_TIME = 1.0f;
	private const float SKILL_END_TIME = 1.5f;

	public bool m_bDrain = false;

	private float m_time;

	public override void Execute()
	{
		switch (m_chara.m_spAttackState) {
		case BattleCharacter.EAttackState.eNONE:
			if (m_battleMain.m_state == BattleMain.EState.eSP_ATTACK) {
				break;
			}
			m_chara.SetMotion(CharaModel.ECharaMotion.eSKILL_0, true);
			string effect = "battle/effect/skill/" + string.Format("fx_skill_{0:D4}", m_chara.GetCharaId());
			if (AssetBundleManager.IsLoad(effect)) {
				GameEffectManager.Instance.CreateSkillEffect(m_chara.GetCharaId(), gameObject);
			}
			m_time = 0.0f;
			m_chara.SetSpAttackState(BattleCharacter.EAttackState.eATTACKING);
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			m_time += Time.deltaTime;
			if (m_time < SKILL_HIT_TIME) {
				break;
			}
			Act();
			m_chara.SetSpAttackState(BattleCharacter.EAttackState.eWAIT);
			break;
		case BattleCharacter.EAttackState.eWAIT:
			m_time += Time.deltaTime;
			if (m_time < SKILL_END_TIME) {
				break;
			}
			m_chara.SetSpAttackState(BattleCharacter.EAttackState.eNONE);
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
			break;
		}
	}

	// 必殺技の倍率
	protected float GetSkillRate()
	{
		int chain = Mathf.Clamp(m_battleMain.ChainNum, 1, BattleDefine.scSpAttackRate.Length);
		return Mathf.Clamp(m_chara.m_skillLevel, 1, 3) * BattleDefine.scSpAttackRate[chain - 1] * m_battleMain.m_leaderSkillUp;
	}

	// 必殺技の効果
	protected virtual void Act()
	{
		int total = 0;
		float rate = GetSkillRate();
		foreach (BattleEnemy enemy in m_battleMain.m_enemyArray.ToArray()) {
			if (!enemy || enemy.IsDead() || !enemy.IsSearchEnable() || enemy.IsState(BattleCharacter.EState.eJUMPIN)) {
				continue;
			}
			BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
			m_chara.SetBaseDamageInfo(info, enemy, false, true, true);
			info.damage = (int)(info.damage * rate);
			info.effectType = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()].effectType;
			total += m_chara.SendDamage(enemy, info, false);
			OnHit(enemy, info);
		}
		if (m_bDrain && total > 0) {
			m_chara.SetHealHp(total);
		}
	}

	// 1体に当たった時
	protected virtual void OnHit(BattleEnemy enemy, BattleCharacter.SDamageInfo info)
	{
	}
}

/// <summary>
/// 必殺技 (weapon break): the special attack, and it breaks the shield of every enemy it hits.
/// </summary>
public class BattleStateSkillWeaponBreak : BattleStateSkillAttack
{
	protected override void OnHit(BattleEnemy enemy, BattleCharacter.SDamageInfo info)
	{
		if (enemy.m_bEquipShield) {
			enemy.DamageShield(-enemy.m_param.GetShieldHp(), info, true);
		}
	}
}

/// <summary>
/// 通常攻撃 (dual swords): two hits a swing, at the weapon's damage frames A and B.
/// </summary>
public class DualStateAttack : BattleStateAttack
{
	protected override int HitNum { get { return 2; } }
}

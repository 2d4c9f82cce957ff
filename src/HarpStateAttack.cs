/// <summary>
/// 通常攻撃 (harp): a ranged magic attack on the nearest enemy, as the rod's.
/// </summary>
public class HarpStateAttack : MagicianStateAttack
{
}

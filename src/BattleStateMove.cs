/// <summary>
/// 移動: walks (or runs, after an enemy) to the target position at the speed the move set, then
/// stands there. An enemy met on the way turns it to attacking (BattlePlayer's trigger).
/// </summary>
public class BattleStateMove : BattleStateBase
{
	public override void Execute()
	{
		float speed = (m_chara.m_moveSpeed > 0.0f) ? m_chara.m_moveSpeed : m_chara.m_cWalkSpeed;
		if (MoveTo(m_chara.m_target, speed)) {
			Arrive();
		}
	}
}

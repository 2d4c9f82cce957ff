/// <summary>
/// 飛び込み: jumps to the ground it was sent to (SetJumpIn), then stands there.
/// </summary>
public class BattleStateJumpIn : BattleStateBase
{
	private const float JUMP_SPEED = 3.0f;

	public override void Execute()
	{
		if (MoveTo(m_chara.m_target, JUMP_SPEED)) {
			Arrive();
		}
	}
}

/// <summary>
/// フリック入力中 (long press): the character holds its charge pose facing the enemies until the
/// swipe (BattleMain.OnSwipe) or the release (cancel) decides.
/// </summary>
public class BattleStateHeavyInput : BattleStateBase
{
	public override void Execute()
	{
		if (m_chara.GetDirection() != BattleCharacter.EDir.eLEFT) {
			m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
		}
	}
}

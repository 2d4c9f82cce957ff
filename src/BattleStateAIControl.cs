/// <summary>
/// AI (adventurer, melee weapons): the default melee AI.
/// </summary>
public class BattleStateAIControl : BattleStateDefaultAI
{
}

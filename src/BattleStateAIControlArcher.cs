/// <summary>
/// AI (adventurer, bow and guns): the default ranged AI.
/// </summary>
public class BattleStateAIControlArcher : BattleStateDefaultAIArcher
{
}

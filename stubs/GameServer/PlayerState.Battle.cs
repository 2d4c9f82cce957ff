// Stand-in for the game's server: the player's battle in progress.
namespace GameServer
{
	public sealed partial class PlayerState
	{
		/// <summary>A battle started and not yet finished or given up: its quest, scenario, party
		/// and helper, and how often it was continued.</summary>
		public sealed class BattleRun { public int Quest, Scenario, Party, Assist, Npc, Continues; }

		public BattleRun Battle;
	}
}

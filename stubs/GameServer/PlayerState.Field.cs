// Stand-in for the game's server: the player's state that the field uses (AP spent on a quest's
// scenario, the present box's size).
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		/// <summary>The present box holds this many; a quest or treasure warns when it nears it.</summary>
		public int PresentLimit = 100, PresentCount;

		/// <summary>Spends AP (what has come back over time counts); false, and nothing spent, when it
		/// is short. The time of the next point carries on unless AP was full.</summary>
		public bool SpendAp(int cost)
		{
			int ap = Ap;
			if (ap < cost) return false;
			if (ap >= ApMax) SetAp(ap - cost);
			else m_apAtTime -= cost;
			return true;
		}

		public JsonObject PresentBoxJson() { return new JsonObject { ["count"] = PresentCount, ["limit"] = PresentLimit }; }
	}
}

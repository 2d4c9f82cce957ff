// Stand-in for the game's server: the player's state that the quests' scenarios keep.
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		/// <summary>Favour points a character has gained in the scenarios (chara cn -> points).</summary>
		public readonly SortedDictionary<int, int> Friendly = new SortedDictionary<int, int>();

		/// <summary>The progress of scenario no of quest cn, made when it is first played.</summary>
		public Section SectionOf(int cn, int no)
		{
			Quest quest;
			if (!Quests.TryGetValue(cn, out quest)) Quests[cn] = quest = new Quest();
			Section section;
			if (!quest.Sections.TryGetValue(no, out section)) quest.Sections[no] = section = new Section();
			return section;
		}
	}
}

// Stand-in for the game's server: what a player holds for Home (the present box, the login bonus,
// friends, ranking points), and the second player the server keeps beside the one who plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		/// <summary>A present's goods (the client's EPresentType).</summary>
		public const int PRESENT_ITEM = 1, PRESENT_EQUIP = 2, PRESENT_CHARA = 3, PRESENT_MATERIAL = 4;
		/// <summary>Friend states as the client reads them (EFriendState): friends, asked by this player, asking this player.</summary>
		public const int FRIEND = 1, REQUEST = 2, RECEIVE = 3;
		public const int PresentLimit = 250, FriendLimit = 30;

		public sealed class Present { public long Id; public int Type, Cn, Count = 1; public string Title, Detail = string.Empty; public DateTime Date; }

		public readonly List<Present> Presents = new List<Present>();
		long m_nextPresentId = 1;
		/// <summary>Login bonus: days stamped this month and the last day collected.</summary>
		public int BonusCount;
		public DateTime BonusDate;
		/// <summary>Other players by id, with their state as this player sees it. The second player asks every new player.</summary>
		public readonly SortedDictionary<int, int> Friends = new SortedDictionary<int, int> { [SecondId] = RECEIVE };
		/// <summary>The equipment's dictionary: how many of each cn the player has ever got.</summary>
		public readonly SortedDictionary<int, int> EquipStamps = new SortedDictionary<int, int>();
		/// <summary>Points by ranking cn.</summary>
		public readonly SortedDictionary<int, int> RankingPoints = new SortedDictionary<int, int>();

		/// <summary>The second player this server keeps: one to be found by code, asked and listed.</summary>
		public const int SecondId = 900001;
		public static PlayerState Second(Func<DateTime> clock)
		{
			PlayerState p = New(SecondId, "second-player", clock, 50);
			p.Name = "旅の剣士";
			p.Rank = 12;
			p.Charas[0].Level = 10;
			p.RankingPoints[1] = 300;
			p.LastLogin = p.Now.AddHours(-3);
			p.Friends.Clear();
			p.Presents.Clear();
			return p;
		}

		/// <summary>What a new player finds in the present box.</summary>
		void AddWelcomePresents()
		{
			AddPresent(PRESENT_ITEM, 1, 50, "ようこそ！ 魔晶石");
			AddPresent(PRESENT_EQUIP, 10001, 1, "ようこそ！ ロングソード");
			AddPresent(PRESENT_ITEM, 20, 1, "ようこそ！ 古代遺跡の地図");
			AddPresent(PRESENT_MATERIAL, 2, 3, "ようこそ！ 薬草");
			AddPresent(PRESENT_ITEM, 11, 1, "ようこそ！ 銀のクジラ");
		}

		public Present AddPresent(int type, int cn, int count, string title)
		{
			var present = new Present { Id = m_nextPresentId++, Type = type, Cn = cn, Count = count, Title = title, Date = Now };
			Presents.Add(present);
			return present;
		}

		public JsonObject PresentJson()
		{
			return new JsonObject
			{
				["list"] = Array(Presents, p => new JsonObject { ["id"] = p.Id, ["icon"] = p.Cn, ["title"] = p.Title, ["detail"] = p.Detail, ["present_date"] = Date(p.Date) }),
				["count"] = Presents.Count, ["limit"] = PresentLimit,
			};
		}

		/// <summary>The player as friends and rankings show them: name, rank and the leader of the main party.</summary>
		public JsonObject FriendUserJson(int correlation)
		{
			Member leader = PartyList.Count > 0 ? PartyList[0].Members.FirstOrDefault() : null;
			Chara chara = Charas.FirstOrDefault(c => leader == null || c.Cn == leader.Cn) ?? new Chara { Cn = HeroCn };
			return new JsonObject
			{
				["id"] = Id, ["name"] = Name, ["rank"] = Rank, ["correlation"] = correlation,
				["status"] = new JsonObject { ["ap"] = 0, ["last_login"] = Date(LastLogin) },
				["chara"] = UnitJson(chara),
				["container"] = new JsonObject { ["item"] = new JsonArray() },
			};
		}

		public JsonObject UnitJson(Chara chara)
		{
			var equip = new JsonObject();
			foreach (string slot in new[] { "wpn_m", "wpn_s", "head", "body", "acce1", "acce2" }) equip[slot] = new JsonObject { ["cn"] = 0, ["level"] = 0, ["modifier"] = 0 };
			return new JsonObject { ["cn"] = chara.Cn, ["level"] = chara.Level, ["equip"] = equip, ["behavioral"] = chara.Behavior };
		}
	}
}

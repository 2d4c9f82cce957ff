/*
 * Maps the data files straight into the master table classes with LitJson, without the loader. It
 * checks level and rank lookups against known values and checks that row lookups find their rows,
 * or return null for an absent key. DataFolder also gives MasterDataLoadTests its source folder.
 */
using System;
using System.IO;
using LitJson;
using Master;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The master tables as the data files fill them, and the lookups the screens rest on.
	public class MasterTableTests : EngineTest
	{
		/// <summary>data/master, found by walking up from the test assembly to the repository root.</summary>
		public static string DataFolder()
		{
			// Walks up from the test assembly's folder and returns the first ancestor that holds
			// data/master. Reaching the root with no match ends the loop, and the method then
			// throws.
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "data", "master");
				if (Directory.Exists(path)) return path;
			}
			throw new DirectoryNotFoundException("data/master");
		}

		static T Load<T>(string name)
		{
			// The whole file maps onto T in one call. A file that does not parse throws here and
			// fails the test.
			return JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(DataFolder(), name + ".dat")));
		}

		[Fact]
		public void LevelsInterpolateAndRanksFollowExperience()
		{
			var equip = Load<MasterEquip>("equip");
			LevelInfo sword = equip.GetLevelInfo(10001, 11);
			Assert.Equal(new[] { 11, 80, 5500 }, new[] { sword.level, sword.atk, sword.exp });
			Assert.Equal(130, equip.GetLevelInfo(10001, 25).atk);
			// AddValue changes sword in place. The next assertion reads the summed hp, atk and def
			// of sword and of equip 10002 at level 1.
			sword.AddValue(equip.GetLevelInfo(10002, 1));
			Assert.Equal(new[] { 10, 80, 20 }, new[] { sword.hp, sword.atk, sword.def });
			Assert.Equal(30, equip.GetLevelInfo(10001, 1).atk);
			// Experience maps to the level it has reached. For example, 5500 gives level 11, the
			// same as level 11's exp above, while 99 is still level 1.
			Assert.Equal(new[] { 1, 3, 11 }, new[] { equip.FindEquipLevel(99), equip.FindEquipLevel(599), equip.FindEquipLevel(5500) });

			var user = Load<MasterUser>("user");
			Assert.Equal(3, user.FindExp(450).rank);
			Assert.Equal(1, user.FindExp(0).rank);
			Assert.Equal(300, user.FindRankNextExp(3));
			// At the top rank there is no next rank, and the lookup gives 0.
			Assert.Equal(0, user.FindRankNextExp(user.rank_max));
			Assert.Equal(70, user.FindRank(2).equip_capa);

			EnemyLevel slime = Load<MasterEnemy>("enemy2").Find(1).GetLevelInfo(26);
			Assert.Equal(new[] { 1300, 260, 130 }, new[] { slime.hp, slime.atk, slime.def });
		}

		[Fact]
		public void LookupsFindTheirRows()
		{
			var item = Load<MasterItem>("item");
			Assert.Equal(14, item.Find(1).alias_cn);
			Assert.Equal(1, item.Find(14).GetIconCn());
			// An absent cn gives null, not an exception.
			Assert.Null(item.Find(99));

			var equip = Load<MasterEquip>("equip");
			EquipInfo sword = equip.Find(10001);
			Assert.Equal(EElement.eFIRE, sword.GetElement(EElementPriority.eMAIN, EParamType.eATK));
			Assert.Null(sword.GetElementInfo(EElementPriority.eSUB, EParamType.eATK));
			Assert.Equal(2, equip.Find(10002).GetElementInfo(EElementPriority.eMAIN, EParamType.eDEF).cn);
			Assert.Equal(1, equip.FindType(sword.type).category);
			Assert.Equal(5, equip.GetCost(10004));
			Assert.Equal(10004, equip.GetRelatedQuestItem(1));

			var recipe = Load<MasterRecipe>("recipe").Find(10001);
			// Assert.Single checks that equip 10001 has exactly one recipe and returns it, so
			// recipe[0] is the same row on the next line.
			Assert.Equal(10004, Assert.Single(recipe).result_cn);
			Assert.Equal(500, Load<MasterPrice>("price").Find(recipe[0].price_cn).item[0].count);
			// The lookup chains through three tables. Material 1's vend_cn selects a vend row, and
			// item 7's count in that row is checked.
			Assert.Equal(10, Load<MasterVend>("vend").Find(Load<MasterMaterial>("material").Find(1).vend_cn).FindItem(7).count);

			var chara = Load<MasterChara>("chara");
			// SetHeroName changes the loaded chara table, and row 1 then carries the given name.
			chara.SetHeroName("ユウ");
			Assert.Equal("ユウ", chara.Find(1).name);
			Assert.Equal(2, chara.GetRelatedQuestChara(2));

			var world = Load<MasterWorld>("world");
			Assert.Equal("薬草畑", world.FindLocation(1, 2, 1, 1).name);
			Assert.Equal(1, world.FindAreaNo(101));
			Assert.Null(world.FindArea(1, 1, 9));

			var ranking = Load<MasterRanking>("ranking").Find(1);
			// Rank 1 gives reward rank 0, rank 11 gives 1 and rank 101 gives 2.
			Assert.Equal(new[] { 0, 1, 2 }, new[] { ranking.GetRewardRank(1), ranking.GetRewardRank(11), ranking.GetRewardRank(101) });

			var enemy = Load<MasterEnemy>("enemy2").Find(1);
			Assert.Equal(2, enemy.defence.GetElementInfo(EElementPriority.eMAIN, 1).cn);
			Assert.Null(enemy.attack.GetElementInfo(EElementPriority.eMAIN, 1));
		}
	}
}

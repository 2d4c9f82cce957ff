/*
 * Copies every master table's .dat from data/master to the path the game reads it from, resets
 * MasterData and runs MasterDataLoader on that copy. It then checks the loaded tables through the
 * lookups the quest flow chains together. The loader runs two ways: synchronously, and as a
 * coroutine driven by engine frames. A third case overwrites one file with truncated JSON and
 * checks the result: that file is deleted, its table object is left as it was, and the other
 * tables still load.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The master tables loaded as the game loads them: data/master copied to where
	// GameDefine.GetAssetFullPath puts each table, read by MasterDataLoader.
	public class MasterDataLoadTests : EngineTest
	{
		/// <summary>
		/// Each test calls this before loading. It places every table, sets the user whose name the
		/// chara table's row 1 is expected to carry, then re-initialises MasterData and clears
		/// IsLoad so the loader starts from an unloaded state.
		/// </summary>
		MasterDataLoader PutFilesAndMakeLoader()
		{
			foreach (EMasterData table in Enum.GetValues(typeof(EMasterData)))
			{
				string path = GameDefine.GetAssetFullPath(GameDefine.MASTER_FILE_NAME[table] + ".dat");
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// File.Copy without an overwrite flag throws IOException when the target already
				// exists, so every table's target path must be free when this runs.
				File.Copy(Path.Combine(MasterTableTests.DataFolder(), GameDefine.MASTER_FILE_NAME[table] + ".dat"), path);
			}
			GameStateManager.User = new UserInfo { name = "ユウ" };
			MasterData.Init();
			MasterData.IsLoad = false;
			return new GameObject("loader").AddComponent<MasterDataLoader>();
		}

		[Fact]
		public void SyncLoadFillsEveryTableAndTheQuestFlowFindsItsRows()
		{
			MasterDataLoader loader = PutFilesAndMakeLoader();
			loader.SyncLoad();

			Assert.True(loader.IsFinished && MasterData.IsLoad);
			Assert.Equal(loader.FileNum, loader.CompleteNum);
			Assert.Equal("1", MasterData.Ranking.ver);
			Assert.Equal("ユウ", MasterData.Chara.Find(1).name);

			// The first quest: a main quest whose first part is an ADV scenario and whose second
			// part leads to a tutorial battle against a party of the enemy table.
			Master.QuestList first = MasterData.Quest.Find(1);
			Assert.Equal((int)QuestManager.EQuestType.eMain, first.type);
			Assert.Equal("0001_01", first.FindScenario(1).asset_path);
			Master.BattleInfo battle = MasterData.Quest.FindBattle(first.FindScenario(2).battle);
			Assert.Equal(EBattleType.eTUTORIAL_1, (EBattleType)battle.type);
			Master.PartyEnemy enemy = MasterData.Quest.FindParty(battle.wave[0].party).FindEnemy(1);
			Assert.NotNull(MasterData.Enemy.Find(enemy.enemy_cn));
			Assert.Equal(2, MasterData.GetNextQuest(first).cn);
			Assert.Equal(4, MasterData.GetNextQuest(MasterData.Quest.Find(2)).cn);
			Assert.Equal(101, MasterData.Quest.GetSideQuest(1, 1, 1).cn);
			Assert.Equal(2, MasterData.Quest.GetMainQuest(1, 2).cn);
		}

		[Fact]
		public void TheLoaderCoroutineReadsOnTheEngineFrames()
		{
			MasterDataLoader loader = PutFilesAndMakeLoader();
			loader.DownloadStart();
			// The loop stops when the loader finishes or after 60 seconds of wall-clock time,
			// whichever comes first. The 1 ms sleep each pass gives the worker threads time
			// between frames.
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60 && !loader.IsFinished; ) { Player.Frame(); System.Threading.Thread.Sleep(1); } // the reads run off-thread

			Assert.True(loader.IsFinished && MasterData.IsLoad);
			Assert.Equal(loader.FileNum, loader.CompleteNum);
			Assert.Equal(10004, MasterData.Recipe.Find(10001)[0].result_cn);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void ABrokenFileIsDeletedAndItsTableKeptWhileTheOthersLoad()
		{
			MasterDataLoader loader = PutFilesAndMakeLoader();
			string item = GameDefine.GetAssetFullPath("item.dat");
			// The JSON stops inside the first row's object, so it cannot be parsed.
			File.WriteAllText(item, "{\"ver\":\"1\",\"list\":[{\"cn\":");
			// This reference is kept so that Assert.Same can show the same table instance survives
			// the failed read.
			Master.MasterItem before = MasterData.Item;
			loader.SyncLoad();

			Assert.False(File.Exists(item));
			Assert.Same(before, MasterData.Item);
			Assert.Equal("1", MasterData.Equip.ver);
			// The broken file still counts toward CompleteNum, so the totals match.
			Assert.Equal(loader.FileNum, loader.CompleteNum);
		}
	}
}

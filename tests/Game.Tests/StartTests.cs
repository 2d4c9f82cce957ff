using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start as the program runs it: the host's scene table on the engine loop, against the
	// server stand-in serving data/.
	public class StartTests : SceneTest
	{
		static bool TitleWaits() { return GameObject.Find("TitleManager/m_sTouchScreen") != null; }

		[Fact]
		public void ANewPlayerTapsThroughLogoAndTitleToTheFirstQuestsScenario()
		{
			Application.LoadLevel(Scenes.First);
			RunUntil(() => Application.loadedLevelName == "Logo");
			Input.Tap(Vector2.zero);	// too early: the logo takes taps after 2 s
			RunUntil(() => Time.timeSinceLevelLoad > 2.5f);
			Assert.Equal("Logo", Application.loadedLevelName);
			Input.Tap(Vector2.zero);
			RunUntil(TitleWaits);
			Assert.Equal("Title", Application.loadedLevelName);

			Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
			RunUntil(() => Application.loadedLevelName == "ADV");

			// An account and a session, the masters and the user data, the texts and the assets.
			Assert.Equal(1, Calls("user/Create"));
			Assert.Equal(m_server.Player.Id, GameStateManager.UserID);
			Assert.Equal(m_server.Player.SessionId, GameStateManager.ResData.session.id);
			Assert.Equal(16, Calls("master/Data"));
			Assert.Equal(1, Calls("mission/Status"));
			Assert.Equal("主人公", MasterData.Chara.Find(1).name);
			Assert.True(GameStateManager.RawAssetVersionList.ContainsKey("Text/tutorial.dat"));
			Assert.True(TextManager.IsDownloadEnd);
			// The tutorial has not begun: the first quest's first scenario comes next.
			Assert.Equal(new[] { "Boot", "Logo", "Title", "LoadADV", "ADV" }, m_scenes);
			Assert.Equal(1, QuestManager.ID);
		}

		[Fact]
		public void AKnownPlayerLogsInWithoutANewAccount()
		{
			// A device that holds the account of the server's player.
			m_server.Player = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			Application.LoadLevel("Title");
			RunUntil(TitleWaits);
			Assert.Equal("ID:000,000,007", Screen_.Find("TitleManager/m_sUserID")?.GetComponent<UILabel>().text);

			UICamera.Click(GameObject.Find("TitleManager/m_sTouchScreen"));
			RunUntil(() => Application.loadedLevelName == "ADV");
			Assert.Equal(0, Calls("user/Create"));
			Assert.Equal(1, Calls("user/CheckAccount"));
			Assert.Equal(7, GameStateManager.UserID);
			Assert.Equal(m_server.Player.SessionId, GameStateManager.ResData.session.id);
		}

		[Fact]
		public void TheDownloadSceneBringsAPlayerWithoutASessionBackToTheSceneItCameFrom()
		{
			Application.LoadLevel("Home");
			RunUntil(() => m_scenes.Count == 3);
			Assert.Equal(new[] { "Home", "Download", "Home" }, m_scenes);
			Assert.NotNull(GameStateManager.ResData.session);
			Assert.Equal(1, Calls("user/Create"));
			Assert.Equal(16, Calls("master/Data"));
			Assert.Equal(string.Empty, GameStateManager.NextSceneName);
		}

		[Fact]
		public void AnAssetUpdateWithTheServerOutOfReachEndsInTheDownloadFailurePopup()
		{
			Application.LoadLevel("Logo");
			Player.Frame();
			m_server.Stop();
			AssetDownloader_VersionInfo.UpdateRequest();
			RunUntil(() => AssetDownloader_VersionInfo.Instance.IsEnd);
			Assert.Equal(EDownloadResult.eFAILED, AssetDownloader_VersionInfo.DownloadResult);
			Assert.Equal("ダウンロードに失敗しました\r\n通信環境の良いところなどで再度お試しください", Screen_.Find("Popup/m_sContent").GetComponent<UILabel>().text);
		}
	}
}

using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The request queue (NetworkManager, NetworkRequest, the API classes) against the server stand-in,
	// started in-process on a free loopback port with the game's API path pointed at it.
	public class NetworkTests : EngineTest
	{
		readonly Server m_server;
		readonly List<string> m_calls = new List<string>();
		readonly List<EAction> m_results = new List<EAction>();

		public NetworkTests()
		{
			m_server = new Server(Path.Combine(Application.rootFolder, "data"));
			m_server.Log = line => { lock (m_calls) m_calls.Add(line); };
			m_server.Start();
			// The start scene builds the system objects (BootStrap) as the program does.
			Scenes.Register();
			Application.LoadLevel("Logo");
			Player.Frame();
			GameDefine.APIPath = m_server.ApiUrl;
		}

		public override void Dispose()
		{
			m_server.Stop();
			base.Dispose();
		}

		APIQuestList QuestList() { return new APIQuestList { Result = act => m_results.Add(act) }; }

		/// <summary>Runs frames until the queue is empty or waits on a popup (bounded).</summary>
		static void Run()
		{
			for (int i = 0; i < 3000 && NetworkManager.IsExec() && GameObject.Find("Popup") == null; i++)
			{
				Player.Frame();
				Thread.Sleep(1);
			}
		}

		[Fact]
		public void ACallReachesTheServerAndOneNeedingASessionGetsALoginInFront()
		{
			NetworkManager.UserCreate(act => m_results.Add(act));
			Run();
			Assert.Equal(new[] { EAction.ePROGRESS }, m_results);
			Assert.Equal(m_server.Player.Id, GameStateManager.UserID);
			Assert.Null(GameStateManager.ResData.session);

			NetworkManager.Instance.Add(QuestList());
			Run();
			Assert.Equal(new[] { "user/Create", "user/Login", "quest/List" }, m_calls);
			Assert.Equal(new[] { EAction.ePROGRESS, EAction.ePROGRESS }, m_results);
			Assert.NotNull(GameStateManager.Quest);
			Assert.Equal(m_server.Player.SessionId, GameStateManager.ResData.session.id);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void AServerPopupWaitsForTheChoiceAndTheTitleButtonDropsTheQueue()
		{
			GameStateManager.UserID = 5;	// a user this server does not know: the login is refused with a popup
			NetworkManager.Instance.Add(QuestList());
			Run();
			var popup = GameObject.Find("Popup").GetComponent<PopupManager>();
			Assert.Equal("ログインできませんでした", popup.m_sTitle.text);
			Assert.True(NetworkManager.IsExec());

			UICamera.Click(GameObject.Find("Button0"));
			for (int i = 0; i < 60; i++) Player.Frame();
			Assert.False(NetworkManager.IsExec());
			Assert.Empty(m_results);
			Assert.DoesNotContain("quest/List", m_calls);
			Assert.Equal("Logo", Application.loadedLevelName);
		}

		[Fact]
		public void AServerOutOfReachGivesTheConnectionFailurePopupWhoseButtonRetries()
		{
			m_server.Stop();
			NetworkManager.ServerStatus(act => m_results.Add(act));
			Run();
			var popup = GameObject.Find("Popup").GetComponent<PopupManager>();
			Assert.Equal("サーバに接続できませんでした", popup.m_sTitle.text);
			Assert.Empty(m_results);

			UICamera.Click(GameObject.Find("Button0"));
			Player.Frame();
			Assert.Null(GameObject.Find("Popup"));
			Run();
			Assert.NotNull(GameObject.Find("Popup"));	// tried again, failed again
			Assert.Empty(m_results);
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The program as it runs: the host's scene table on the engine loop, against the
	/// server stand-in serving data/. Each test of a screen starts from here.</summary>
	public abstract class SceneTest : EngineTest
	{
		protected readonly Server m_server;
		protected readonly List<string> m_calls = new List<string>();
		protected readonly List<string> m_scenes = new List<string>();

		protected SceneTest()
		{
			string data = Path.GetDirectoryName(MasterTableTests.DataFolder());
			m_server = new Server(data);
			m_server.Log = line => { lock (m_calls) m_calls.Add(line); };
			m_server.Start();
			Resources.folder = data;
			GameDefine.DefaultPath = GameDefine.APIPath = m_server.ApiUrl;
			MasterData.IsLoad = false;
			// A fresh program's quest mode: a scenario replayed in an earlier test leaves memory mode,
			// in which a quest's start keeps the replay's scene to go back to.
			typeof(QuestManager).GetField("m_eMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, QuestManager.EMode.eNORMAL);
			Application.OnLevelLoad = (name, additive) => m_scenes.Add(name);
			Scenes.Register();
		}

		public override void Dispose()
		{
			Application.OnLevelLoad = null;
			m_server.Stop();
			base.Dispose();
		}

		/// <summary>Runs frames until the condition holds (for a minute at most), leaving the worker threads a moment each frame.</summary>
		protected static void RunUntil(Func<bool> done)
		{
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60 && !done(); )
			{
				Player.Frame();
				Thread.Sleep(1);
			}
			Assert.True(done());
		}

		/// <summary>What the host's "click" does: a touch on the object at a path as "screen" prints it.</summary>
		protected static void Click(string path)
		{
			Assert.True(UICamera.Click(Screen_.Find(path)), "nothing to click: " + path);
		}

		protected int Calls(string path) { lock (m_calls) return m_calls.Count(c => c == path); }
	}
}

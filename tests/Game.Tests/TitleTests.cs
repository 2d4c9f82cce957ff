/*
 * Drives the title scene through its buttons and the back key, each test first opening the title
 * and waiting for its touch area. The constructor routes the engine's debug log into m_log so a
 * test can assert on logged lines, and Dispose unhooks it before the base teardown runs. Results
 * are read from scene names, files under the asset path, request counts from Calls, popup label
 * texts and the quitting flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The title's buttons, as the scene table wires them, and the back key's quit prompt.
	public class TitleTests : SceneTest
	{
		/// <summary>
		/// Holds every line logged through UnityEngine.Debug during one test; xUnit builds a new
		/// instance per test, so each test starts with an empty list.
		/// </summary>
		readonly List<string> m_log = new List<string>();

		public TitleTests()
		{
			UnityEngine.Debug.logger = line => m_log.Add(line);
		}

		public override void Dispose()
		{
			// Cleared before base teardown so that later logging no longer writes into this
			// instance's list.
			UnityEngine.Debug.logger = null;
			base.Dispose();
		}

		void OpenTitle()
		{
			Application.LoadLevel("Title");
			// Waiting for the touch area, not only for the level name, makes sure the title's
			// objects exist before any click.
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
		}

		static string Popup(string path) { return Screen_.Find("Popup/" + path).GetComponent<UILabel>().text; }

		[Fact]
		public void TheRulesButtonShowsTheRulesPageInTheWebViewThatOpensNothing()
		{
			OpenTitle();
			Click("TitleManager/m_sOpenRuleButton");
			RunUntil(() => GameObject.Find("WebViewObject") != null);
			Assert.Contains("WebViewObject: not opened (no web view here): http://rules.example/rule/", m_log);
		}

		[Fact]
		public void TheConfirmedResetDeletesTheDownloadsAndTheNextStartDownloadsThemAgain()
		{
			OpenTitle();
			Click("TitleManager/m_sTouchScreen");
			RunUntil(() => Application.loadedLevelName == "ADV");
			string tips = GameDefine.GetAssetFullPath("Text/tips.dat");
			Assert.True(File.Exists(tips));
			// The count after the first start is the baseline, so the last check needs exactly one
			// more request after the reset.
			int downloads = Calls("asset Text/tips.Android.dat");

			OpenTitle();
			Click("TitleManager/m_sResetButton");
			// Button1 declines the reset and Button0 (below) confirms it.
			Click("Popup/m_sButtonGrid/Button1");	// いいえ: nothing goes
			Assert.True(File.Exists(tips));
			Click("TitleManager/m_sResetButton");
			Assert.StartsWith("アプリ内のデータをリセットします。", Popup("m_sContent"));
			Click("Popup/m_sButtonGrid/Button0");
			Assert.False(File.Exists(tips));

			Click("TitleManager/m_sTouchScreen");
			RunUntil(() => Application.loadedLevelName == "ADV");
			// One more request shows that the reset deleted the file and the next start fetched it
			// again.
			Assert.Equal(downloads + 1, Calls("asset Text/tips.Android.dat"));
		}

		[Fact]
		public void TheMovieButtonPlaysTheOpeningMovieAndATapGoesBackToTheTitle()
		{
			// Shown once the menu's tutorial set the key and the movie was downloaded before.
			PlayerPrefs.SetInt("TITLEMOVIE", 1);
			string movie = GameDefine.GetAssetFullPath("movie/OP_1.dat");
			// The folder must exist first, or WriteAllBytes throws; an empty file at the movie's
			// asset path is all the test provides.
			Directory.CreateDirectory(Path.GetDirectoryName(movie));
			File.WriteAllBytes(movie, new byte[0]);
			OpenTitle();
			Click("TitleManager/m_sMovieButton");
			RunUntil(() => Application.loadedLevelName == "Movie" && GameObject.Find("MovieSceneManager/m_movieObject") != null);

			Frames(70);
			Input.Tap(Vector2.zero);
			RunUntil(() => Application.loadedLevelName == "Title");
		}

		[Fact]
		public void TheBackKeyAsksBeforeQuitting()
		{
			OpenTitle();
			Input.PressKey(KeyCode.Escape);
			Frames(2);
			Assert.Equal("ゲームを終了しますか？", Popup("m_sContent"));
			Click("Popup/m_sButtonGrid/Button1");	// いいえ closes it
			Frames(2);
			// Declining removes the popup and leaves the application running.
			Assert.Null(GameObject.Find("Popup"));
			Assert.False(Application.isQuitting);

			Input.PressKey(KeyCode.Escape);
			Frames(2);
			Click("Popup/m_sButtonGrid/Button0");
			// Confirming sets the quitting flag right away, with no frame run after the click.
			Assert.True(Application.isQuitting);
		}

		[Fact]
		public void TheTransferButtonGivesTheTouchAreaBackItsTouch()
		{
			OpenTitle();
			GameObject touch = GameObject.Find("TitleManager/m_sTouchScreen");
			// Disabling the collider first means the check after the click passes only if the
			// transfer button turned it back on.
			touch.GetComponent<BoxCollider>().enabled = false;
			Click("TitleManager/m_sTransferButton");
			Assert.True(touch.GetComponent<BoxCollider>().enabled);
		}
	}
}

// The scene table: each scene the scripts load, with the root components that drive it, as the
// scenes would hold them (scenes and prefabs themselves are not here).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The first scene of the build: it checks the expansion files, then loads "Logo".</summary>
	public const string First = "Boot";

	public static void Register()
	{
		Application.RegisterScene(First, typeof(LogoManager_Android));
		// The start scenes set up the system objects without asking for a session first.
		Application.RegisterScene("Logo", StartScene, typeof(BootStrap), typeof(LogoManager));
		Application.RegisterScene("Title", roots => { StartScene(roots); Title((TitleManager)roots[1]); }, typeof(BootStrap), typeof(TitleManager), typeof(UICamera));
		Application.RegisterScene("Movie", roots => { StartScene(roots); Movie((MovieSceneManager)roots[1]); }, typeof(BootStrap), typeof(MovieSceneManager));
		Application.RegisterScene("Login", StartScene, typeof(BootStrap), typeof(LoginManager));
		Application.RegisterScene("Download", typeof(DownloadManager));
		Application.RegisterScene("Loading", typeof(LoadingManager), typeof(LoadAssetManager));
		// The other scenes go to "Download" first when there is no session.
		Application.RegisterScene("LoadADV", GameScene, typeof(BootStrap), typeof(ADV.ADVDownload));
		RegisterADV();
		RegisterHome();
		RegisterShop();
		RegisterEquip();
		RegisterBattle();
		RegisterField();
	}

	/// <summary>The title's touch area covers the screen, and a touch on it starts the game; its
	/// other buttons open the rules, reset the cache, transfer the account, play the movie and show
	/// the ad banner. The back key's object covers the screen behind them.</summary>
	static void Title(TitleManager title)
	{
		NGUITools.AddMissingComponent<BoxCollider>(title.m_sTouchScreen.gameObject).size = new Vector3(Screen.width, Screen.height, 0f);
		title.m_sTouchScreen.onClick.Add(new EventDelegate(title.OnGotoHome));
		Wire(title, "OpenRuleURL", title.m_sOpenRuleButton);
		Wire(title, "OnReset", title.m_sResetButton);
		Wire(title, "OnSelectTransfer", title.m_sTransferButton);
		Wire(title, "StartMovie", title.m_sMovieButton);
		Wire(title, "OnNoahConnect");
		BackKey(title.m_quitKey);
	}

	/// <summary>The movie object plays the opening on the scene's movie player.</summary>
	static void Movie(MovieSceneManager movie)
	{
		movie.m_movieObject.SetActive(false);
		movie.m_movieObject.AddComponent<CriMovie>().m_criMana = movie.m_manaPlayer;
	}

	/// <summary>A back-key object covers the screen behind the widgets, so that its camera's ray hits it.</summary>
	public static void BackKey(BaseEscKey key)
	{
		NGUITools.AddMissingComponent<BoxCollider>(key.gameObject).size = new Vector3(Screen.width, Screen.height, 0f);
		key.transform.localPosition = new Vector3(0f, 0f, 1f);
	}

	/// <summary>A button of the scene that calls handler, a public method of the manager that nothing
	/// in src/ calls: the manager's own button field where one is meant for it, else a blank child of
	/// the manager named after the handler, with a UIButton and a box collider. Its place and size
	/// are the scene's art: the box has no size, so `click` reaches it and a tap does not.</summary>
	public static UIButton Wire(MonoBehaviour manager, string handler, UIButton button = null)
	{
		if (button == null)
		{
			var child = new GameObject(handler);
			child.transform.SetParent(manager.transform, false);
			button = child.AddComponent<UIButton>();
		}
		NGUITools.AddMissingComponent<BoxCollider>(button.gameObject).size = Vector3.zero;
		button.onClick.Add(new EventDelegate(manager, handler));
		return button;
	}

	/// <summary>A window that its UITweenReset opens and closes: its tween fades the window's panel
	/// in and out, so that a closed window is off the screen.</summary>
	public static void Fades(UITweenReset anim)
	{
		NGUITools.AddMissingComponent<UIPanel>(anim.gameObject);
		TweenAlpha fade = anim.gameObject.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.2f;
		fade.enabled = false;
	}

	/// <summary>A serialized array that the code indexes by a fixed count: that many blank
	/// placeholders under the owner, named after the field.</summary>
	public static T[] Blanks<T>(Component owner, string field, int count) where T : UnityEngine.Object
	{
		var list = new T[count];
		for (int i = 0; i < count; i++) list[i] = Application.Placeholder<T>(owner, field);
		return list;
	}

	static void StartScene(Component[] roots)
	{
		GameScene(roots);
		((BootStrap)roots[0]).m_bDebug = true;
	}

	/// <summary>BootStrap's system prefabs: what the first scene builds once and keeps.</summary>
	static void GameScene(Component[] roots)
	{
		((BootStrap)roots[0]).m_asSystemPrefabPath = new[] { Prefab(typeof(Sound_Manager)), Prefab(typeof(TextManager)), Prefab(typeof(FadeController)), Prefab(typeof(NoahHandler)), Prefab(typeof(WebViewNP)) };
	}

	static GameObject Prefab(Type component)
	{
		return ((Component)Resources.Load("System/" + component.Name, component)).gameObject;
	}
}

// The scene table: each scene the scripts load, with the root components that drive it, as the
// scenes would hold them (scenes and prefabs themselves are not here).
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>The first scene of the build: it checks the expansion files, then loads "Logo".</summary>
	public const string First = "Boot";

	public static void Register()
	{
		Application.RegisterScene(First, typeof(LogoManager_Android));
		// The start scenes set up the system objects without asking for a session first.
		Application.RegisterScene("Logo", StartScene, typeof(BootStrap), typeof(LogoManager));
		Application.RegisterScene("Title", roots => { StartScene(roots); Title((TitleManager)roots[1]); }, typeof(BootStrap), typeof(TitleManager), typeof(UICamera));
		Application.RegisterScene("Movie", StartScene, typeof(BootStrap), typeof(MovieSceneManager));
		Application.RegisterScene("Login", StartScene, typeof(BootStrap), typeof(LoginManager));
		Application.RegisterScene("Download", typeof(DownloadManager));
		Application.RegisterScene("Loading", typeof(LoadingManager), typeof(LoadAssetManager));
		// The other scenes go to "Download" first when there is no session.
		Application.RegisterScene("Home", GameScene, typeof(BootStrap), typeof(LauncherManager));
		Application.RegisterScene("LoadADV", GameScene, typeof(BootStrap), typeof(ADV.ADVDownload));
		Application.RegisterScene("ADV", GameScene, typeof(BootStrap), typeof(ADV.ADVManager));
	}

	/// <summary>The title's touch area covers the screen, and a touch on it starts the game.</summary>
	static void Title(TitleManager title)
	{
		NGUITools.AddMissingComponent<BoxCollider>(title.m_sTouchScreen.gameObject).size = new Vector3(Screen.width, Screen.height, 0f);
		title.m_sTouchScreen.onClick.Add(new EventDelegate(title.OnGotoHome));
	}

	static void StartScene(Component[] roots)
	{
		GameScene(roots);
		((BootStrap)roots[0]).m_bDebug = true;
	}

	/// <summary>BootStrap's system prefabs: what the first scene builds once and keeps.</summary>
	static void GameScene(Component[] roots)
	{
		((BootStrap)roots[0]).m_asSystemPrefabPath = new[] { Prefab(typeof(Sound_Manager)), Prefab(typeof(TextManager)), Prefab(typeof(FadeController)), Prefab(typeof(NoahHandler)) };
	}

	static GameObject Prefab(Type component)
	{
		return ((Component)Resources.Load("System/" + component.Name, component)).gameObject;
	}
}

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
		Application.RegisterScene("Movie", StartScene, typeof(BootStrap), typeof(MovieSceneManager));
		Application.RegisterScene("Login", StartScene, typeof(BootStrap), typeof(LoginManager));
		Application.RegisterScene("Download", typeof(DownloadManager));
		Application.RegisterScene("Loading", typeof(LoadingManager), typeof(LoadAssetManager));
		// The other scenes go to "Download" first when there is no session.
		Application.RegisterScene("Home", GameScene, typeof(BootStrap), typeof(LauncherManager));
		Application.RegisterScene("LoadADV", GameScene, typeof(BootStrap), typeof(ADV.ADVDownload));
		RegisterADV();
	}

	/// <summary>The title's touch area covers the screen, and a touch on it starts the game.</summary>
	static void Title(TitleManager title)
	{
		NGUITools.AddMissingComponent<BoxCollider>(title.m_sTouchScreen.gameObject).size = new Vector3(Screen.width, Screen.height, 0f);
		title.m_sTouchScreen.onClick.Add(new EventDelegate(title.OnGotoHome));
	}

	/// <summary>A button of the scene that calls handler, a public method of the manager that nothing
	/// in src/ calls: the manager's own button field where one is meant for it, else a blank child of
	/// the manager named after the handler, with a UIButton and a box collider.</summary>
	public static UIButton Wire(MonoBehaviour manager, string handler, UIButton button = null)
	{
		if (button == null)
		{
			var child = new GameObject(handler);
			child.transform.SetParent(manager.transform, false);
			button = child.AddComponent<UIButton>();
		}
		NGUITools.AddMissingComponent<BoxCollider>(button.gameObject);
		button.onClick.Add(new EventDelegate(manager, handler));
		return button;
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
		((BootStrap)roots[0]).m_asSystemPrefabPath = new[] { Prefab(typeof(Sound_Manager)), Prefab(typeof(TextManager)), Prefab(typeof(FadeController)), Prefab(typeof(NoahHandler)) };
	}

	static GameObject Prefab(Type component)
	{
		return ((Component)Resources.Load("System/" + component.Name, component)).gameObject;
	}
}

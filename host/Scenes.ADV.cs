// The scene table's ADV scene: what the scene holds for ADVManager and its commands (the character
// slots with their talker marks, the stand positions, the choice windows, the effect positions),
// the buttons' wiring, and the name entry popup's decide button.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterADV()
	{
		Application.RegisterScene("ADV", roots => { GameScene(roots); ADVScene((ADV.ADVManager)roots[1], (ADV.EffectManager)roots[2]); },
			typeof(BootStrap), typeof(ADV.ADVManager), typeof(ADV.EffectManager), typeof(UICamera));
	}

	static void ADVScene(ADV.ADVManager adv, ADV.EffectManager effects)
	{
		// The scene plays the quest's scenario (no test file), once.
		adv.m_sTestScenario = null;
		adv.m_bDebugRepeat = false;
		// One talker mark a character slot; a choice window for one, two and three choices.
		adv.m_sLocSprites = Blanks<ADV.Live2DChara>(adv, "m_sLocSprites", ADV.ADVDefine.ciCHARA_BUFF);
		adv.m_asTalkerMarkList = Blanks<UISprite>(adv, "m_asTalkerMarkList", ADV.ADVDefine.ciCHARA_BUFF);
		adv.m_asModelBasePosition = Blanks<Transform>(adv, "m_asModelBasePosition", (int)ADV.EPosition.eMAX);
		adv.m_goSelectManager = Blanks<SelectManager>(adv, "m_goSelectManager", 3);
		for (int n = 0; n < adv.m_goSelectManager.Length; n++)
		{
			SelectManager select = adv.m_goSelectManager[n];
			select.m_asList = new SelectManager.SelectInfo[n + 1];
			for (int i = 0; i <= n; i++)
			{
				UIButton button = Application.Placeholder<UIButton>(select, "Select" + (i + 1));
				button.gameObject.AddComponent<BoxCollider>().size = Vector3.zero;
				select.m_asList[i] = new SelectManager.SelectInfo { sButton = button, sLabel = button.GetComponent<UILabel>() };
			}
			// A choice window closes when its out animation has ended.
			select.GetComponent<AnimationController>().SetOnEndMethod(select.gameObject, "OnClose");
			select.gameObject.SetActive(false);
		}
		// The item window's open and close tween tells the window when it has ended.
		TweenAlpha itemTween = adv.m_sItemWindow.m_sReseter.gameObject.AddComponent<TweenAlpha>();
		itemTween.duration = 0.3f;
		itemTween.enabled = false;
		itemTween.onFinished.Add(new EventDelegate(adv.m_sItemWindow, "OnFinished"));
		// What shows only when a command opens it.
		foreach (Component part in new Component[] { adv.m_sCaptionText, adv.m_sItemWindow, adv.m_sTitle, adv.m_sEquipTile })
			part.gameObject.SetActive(false);
		adv.m_goRecollection.SetActive(false);
		// The five effect positions and the effects' camera.
		for (int i = 0; i < 5; i++) new GameObject("Position" + i.ToString("D2")).transform.SetParent(effects.transform, false);
		Application.Placeholder<Camera>(effects, "Camera");

		// The touch area covers the screen behind the buttons.
		Wire(adv, "OnTap").GetComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
		Wire(adv, "OnSkipButton", adv.m_sSkipButton);
		Wire(adv, "OnLogButton", adv.m_sLogButton);
		Wire(adv, "ExitScenario");
		// The log panel covers the screen in front of the touch area; it opens with the log button
		// and closes with its back button.
		adv.m_sLog.gameObject.SetActive(false);
		adv.m_sLog.depth = 10;
		adv.m_sLog.gameObject.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
		adv.m_sLogButton.onClick.Add(new EventDelegate(() => adv.m_sLog.gameObject.SetActive(true)));
		UIButton back = Wire(adv, "OnLogBackButton");
		back.transform.SetParent(adv.m_sLog.transform, false);
		back.onClick.Add(new EventDelegate(() => adv.m_sLog.gameObject.SetActive(false)));

		// The name entry popup (UI/Common/PopupName): its decide button.
		var popup = ((GameObject)Resources.Load("UI/Common/PopupName")).GetComponent<NameEntryWindow>();
		if (popup.m_sDecideButton.onClick.Count > 0) return;
		Wire(popup, "OnDecide", popup.m_sDecideButton);
		// The popup's own tween opens it and, after the decide, closes it.
		Link(ref popup.m_sAnim, popup.gameObject.AddComponent<UITweenReset>());
		Fades(popup.m_sAnim);
	}
}

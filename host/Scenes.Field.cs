// The scene table's field scenes: the field map (and its event and per-area forms), the world map
// and the relationship diagram, with what those scenes and their prefabs hold (the area's locations
// and routes, the quest window's rows, the world's country plates, the diagram's characters).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The areas whose field map prefab is here: the first chapter's forest and the capital.</summary>
	static readonly int[] FieldAreas = { 1, 2 };

	static void RegisterField()
	{
		Type[] field = { typeof(BootStrap), typeof(FieldMapManager), typeof(FieldTutorialManager), typeof(UICamera) };
		Application.RegisterScene("FieldMap", roots => FieldMap(roots, 0), field);
		Application.RegisterScene("FieldMap_Event", roots => FieldMap(roots, 0), typeof(BootStrap), typeof(EventMapManager), typeof(UICamera));
		foreach (int area in FieldAreas)
		{
			int cn = area;
			Application.RegisterScene(GameStateManager.GetFieldMapScene(cn), roots => FieldMap(roots, cn), field);
		}
		Application.RegisterScene("WorldMap", roots => { GameScene(roots); WorldMap((WorldMapManager)roots[1], (LauncherManager)roots[2]); }, typeof(BootStrap), typeof(WorldMapManager), typeof(LauncherManager), typeof(UICamera));
		Application.RegisterScene("CorrelationDiagram", roots => { GameScene(roots); Correlation((CorrelationManager)roots[1], (LauncherManager)roots[2]); }, typeof(BootStrap), typeof(CorrelationManager), typeof(LauncherManager), typeof(UICamera));
		FieldPrefabs();
	}

	/// <summary>The relationship diagram: its two views' tabs (one toggle group), the quest window,
	/// the character detail's prefab, the back button; the views come from their own prefabs.</summary>
	static void Correlation(CorrelationManager diagram, LauncherManager launcher)
	{
		MapLauncher(launcher);
		QuestWindow(diagram.m_questWindow);
		Link(ref diagram.m_detailChara, Resources.Load<DetailChara>("UI/DetailChara"));
		diagram.m_toggle = new UIToggle[(int)CorrelationManager.EView.eMAX];
		for (int i = 0; i < diagram.m_toggle.Length; i++)
		{
			diagram.m_toggle[i] = Part<UIToggle>(diagram.transform, ((CorrelationManager.EView)i).ToString());
			diagram.m_toggle[i].group = 2;
			diagram.m_toggle[i].gameObject.AddComponent<UIButton>();
			NGUITools.AddMissingComponent<BoxCollider>(diagram.m_toggle[i].gameObject).size = Vector3.zero;
		}
		diagram.m_questCollider.SetActive(false);
		Wire(diagram, "OnBackButton");
		Notified(diagram);
	}

	/// <summary>The field map: the map's scroll panel and the root its area's prefab goes under, the
	/// piece with its move and arrival clips, the quest window, the launcher, the item box and the
	/// reward banner (hidden until shown), the tutorial; the buttons to the world map (and back to it),
	/// the event map and the items.</summary>
	static void FieldMap(Component[] roots, int area)
	{
		GameScene(roots);
		var map = (FieldMapManager)roots[1];
		if (area > 0) map.m_worldId = area;
		map.m_sAnimationCtrl.m_sInEndMethod = "EndInAnimation";
		map.m_fieldmap_root.transform.SetParent(map.m_sScrollView.transform, false);
		map.m_goPiece.transform.SetParent(map.m_sScrollView.transform, false);
		foreach (string clip in new[] { "piece_move", "piece_arrive" }) map.m_goPiece.animation.AddClip(new AnimationClip { name = clip, length = 0.3f }, clip);
		map.m_goAdventEffect.clip = new AnimationClip { name = "advent", length = 0.5f };
		QuestWindow(map.m_sQuestWindow);
		MapLauncher(map.m_launcher);
		Wire(map, "OnWorldMapButton");
		Wire(map, "OnPrevScene");
		Wire(map, "OnEventMapButton", NGUITools.AddMissingComponent<UIButton>(map.m_btnEventMap));
		Wire(map, "OpenItemPopup");
		Wire(map.m_itemBox, "OnTap");
		map.m_itemBox.gameObject.SetActive(false);
		map.m_questGetItem.gameObject.SetActive(false);
		var tutorial = roots[2] as FieldTutorialManager;
		if (tutorial != null) FieldTutorial(tutorial, map);
		Notified(map);
	}

	/// <summary>The field tutorial: the field's manager, its arrows (at the treasure, at Haiga, at the
	/// quest, at the home button); no check point of its own.</summary>
	static void FieldTutorial(FieldTutorialManager tutorial, FieldMapManager map)
	{
		Link(ref tutorial.m_mapManager, map);
		Link(ref tutorial.m_checkPoint, null);
		string[] arrows = { "arrow_treasure", "arrow_haiga", "arrow_quest", "arrow_home" };
		tutorial.m_arrows = new GameObject[arrows.Length];
		for (int i = 0; i < arrows.Length; i++)
		{
			UISprite arrow = Part<UISprite>(tutorial.transform, arrows[i]);
			arrow.spriteName = "tutorial_arrow";
			arrow.gameObject.SetActive(false);
			tutorial.m_arrows[i] = arrow.gameObject;
		}
	}

	/// <summary>The quest window: a scroll view with the grid of its rows (the rows' prefabs, the
	/// plain one and the one with the quest's treasures) and its close button; the field's window holds
	/// no party or helper window.</summary>
	static void QuestWindow(QuestWindow window)
	{
		window.m_sAnimCtrl.m_sInEndMethod = "OnBlinginEnd";
		window.m_sAnimCtrl.m_sOutEndMethod = "OnDismissEnd";
		Part<UIGrid>(Part<UIScrollView>(window.transform, "m_sScroll").transform, "m_sGrid");
		window.m_goListPrefab = Resources.Load<GameObject>("QuestInfoItem");
		window.m_goListItemCompPrefab = Resources.Load<GameObject>("QuestInfoItemItem");
		Link(ref window.m_sPartyWindow, null);
		Link(ref window.m_sAsisstWindow, null);
		Wire(window, "Dismiss");
	}

	/// <summary>The world map: one plate a country in a list that centres one (a touch on another
	/// brings it to the middle, a touch on the middle one goes there), each country's place on the
	/// world, the text of the country in the middle, the button to the next country.</summary>
	static void WorldMap(WorldMapManager world, LauncherManager launcher)
	{
		MapLauncher(launcher);
		UIScrollView scroll = Part<UIScrollView>(world.transform, "m_sScroll");
		UIGrid grid = Part<UIGrid>(scroll.transform, "m_sGrid");
		Link(ref world.m_sCenterObject, grid.gameObject.AddComponent<UICenterOnChild>());
		Wire(world, "GotoNext", NGUITools.AddMissingComponent<UIButton>(world.m_goNext));
		Transform places = Part<Transform>(world.transform, "country_position");
		world.m_asPlateList = new WorldMap_ScrollList[FieldAreas.Length];
		for (int i = 0; i < FieldAreas.Length; i++)
		{
			Part<Transform>(places, FieldAreas[i].ToString("D4") + "_postion").gameObject.SetActive(false);
			WorldMap_ScrollList plate = Part<WorldMap_ScrollList>(grid.transform, "plate" + i);
			Link(ref plate.m_sBtn, plate.gameObject.AddComponent<UIButton>());
			NGUITools.AddMissingComponent<BoxCollider>(plate.gameObject).size = Vector3.zero;
			plate.gameObject.AddComponent<UICenterOnClick>();
			Link(ref plate.m_sCenterObject, world.m_sCenterObject);
			Link(ref plate.m_tScroll, scroll.transform);
			plate.m_goBadge.SetActive(false);
			world.m_asPlateList[i] = plate;
		}
		Notified(world);
	}

	/// <summary>The launcher on the map screens: Home's, with its parts in the scene (single mode: no
	/// menu scene to load).</summary>
	static void MapLauncher(LauncherManager launcher)
	{
		Launcher(launcher);
		launcher.m_bSingleMode = true;
	}

	/// <summary>The field's prefabs: each area's map, the event's too (its locations and the routes between them,
	/// the first location where the piece starts, the battlefield that leads to the blessing shop), the item popup's close button and the quest
	/// window's rows.</summary>
	static void FieldPrefabs()
	{
		Resources.RegisterPrefab("fieldmap_0001", go =>
		{
			FieldMapArea area = go.AddComponent<FieldMapArea>();
			FieldMap_Object village = Location<FieldMap_Object>(go, 100, -300f, -150f);
			village.m_bCapital = true;
			FieldMap_Spot boat = Location<FieldMap_Spot>(go, 1501, -350f, 100f);
			FieldMap_Object haiga = Location<FieldMap_Object>(go, 101, 0f, 0f);
			FieldMap_Spot nest = Location<FieldMap_Spot>(go, 1502, 300f, 150f);
			FieldMap_Object battlefield = Location<FieldMap_Object>(go, 1503, 300f, -150f);
			battlefield.m_bWhale = true;	// the blessing shop's battlefield
			Route(go, village, boat);
			Route(go, village, haiga);
			Route(go, haiga, nest);
			Route(go, haiga, battlefield);
			area.m_firstLocation = village;
		});
		Resources.RegisterPrefab("fieldmap_0002", go =>
		{
			go.AddComponent<FieldMapArea>().m_firstLocation = Location<FieldMap_Object>(go, 200, 0f, 0f);
		});
		Resources.RegisterPrefab("fieldmap_1001", go =>
		{
			go.AddComponent<FieldMapArea>().m_firstLocation = Location<FieldMap_Object>(go, 1001, 0f, 0f);
		});
		Resources.RegisterPrefab("Party", go => CorrelationView(go, CorrelationManager.EView.ePARTY, new[] { 1, 2 }, 1));
		Resources.RegisterPrefab("Persons", go => CorrelationView(go, CorrelationManager.EView.eSUB, new[] { 3 }, 0));
		Resources.RegisterPrefab("UI/Common/PopupUseItem", go => Wire(go.AddComponent<PopupUseItemList>(), "OnClose"));
		Resources.RegisterPrefab("QuestInfoItem", go => QuestRow(go.AddComponent<QuestInfoItem>()));
		Resources.RegisterPrefab("QuestInfoItemItem", go => QuestRow(go.AddComponent<QuestInfoItemItem>()));
	}

	/// <summary>A location of a map: its object (town or spot) at its place, its button, and for a
	/// spot the present sprite of its treasure.</summary>
	static T Location<T>(GameObject map, int cn, float x, float y) where T : FieldMap_ObjectBase
	{
		T location = Part<T>(map.transform, cn.ToString());
		location.m_iLocationID = cn;
		location.transform.localPosition = new Vector3(x, y, 0f);
		Wire(location, "OnTap", location.m_sButton);
		var spot = location as FieldMap_Spot;
		if (spot != null) spot.m_sPresent.spriteName = "field_present";
		return location;
	}

	static void Route(GameObject map, FieldMap_ObjectBase left, FieldMap_ObjectBase right)
	{
		FieldMap_Root route = Part<FieldMap_Root>(map.transform, "root_" + left.m_iLocationID + "_" + right.m_iLocationID);
		route.m_linkLeft = left;
		route.m_linkRight = right;
	}

	/// <summary>A view of the relationship diagram: its camera and scroll view, its zoom (the view
	/// comes halfway to the camera; its end ends the zooming), the root of its characters' icons
	/// (each icon's button opens the character's quests) and the arrow between the first two.</summary>
	static void CorrelationView(GameObject go, CorrelationManager.EView type, int[] charas, int arrow)
	{
		CorrelationView view = go.AddComponent<CorrelationView>();
		view.m_viewType = type;
		view.m_camera.transform.localPosition = new Vector3(0f, 0f, -1000f);
		Link(ref view.m_zoomTween, go.AddComponent<TweenPosition>());
		view.m_zoomTween.to = new Vector3(0f, 0f, -500f);
		view.m_zoomTween.enabled = false;
		view.m_zoomTween.onFinished.Add(new EventDelegate(view, "OnZoomEnd"));
		Transform icons = Part<AnimationController>(go.transform, "chara_icon_root").transform;
		for (int i = 0; i < charas.Length; i++)
		{
			CorrelationIcon icon = Part<CorrelationIcon>(icons, "chara" + charas[i]);
			icon.m_correlationId = charas[i];
			icon.transform.localPosition = new Vector3(i * 250f, 0f, 0f);
			Wire(icon, "OnTap", icon.m_button);
		}
		if (arrow > 0)
		{
			CorrelationArrow line = Part<CorrelationArrow>(icons, "arrow" + arrow);
			line.m_correlationId = arrow;
			line.m_fowardCharaId = charas[0];
			line.m_backCharaId = charas[1];
		}
		Notified(view);
	}

	/// <summary>A quest row: one progress square and one progress mark a scenario (five), its start button.</summary>
	static void QuestRow(QuestInfoItem row)
	{
		row.m_asPieceList = new UISprite[5];
		for (int i = 0; i < row.m_asPieceList.Length; i++) row.m_asPieceList[i] = Part<UISprite>(row.transform, "piece" + i);
		row.m_asUnitList = new UISprite[5];
		for (int i = 0; i < row.m_asUnitList.Length; i++) row.m_asUnitList[i] = Part<UISprite>(row.transform, "unit" + i);
		Wire(row, "OnStart");
	}

	/// <summary>The scene's (or prefab's) animation controllers name no receiver: each tells the end of
	/// its animation to its own object and the ones above it.</summary>
	static void Notified(Component root)
	{
		foreach (AnimationController anim in root.GetComponentsInChildren<AnimationController>(true))
		{
			Link(ref anim.m_goInEndReceiver, null);
			Link(ref anim.m_goOutEndReceiver, null);
		}
	}
}

// The scene table's party and equipment area: party edit, the equipment screen and its character
// choice, the smithy (its root, the mix, the evolution, the creator, the sale), the material list and
// sale, the modifier stones' list and sale. Each is a screen of Home: its menu (the HomeManagerBase
// the launcher finds, closes and destroys) with the screen's managers under it, loaded over Home or,
// where the code asks for it, as a scene of its own. What the scenes would hold beside the blank
// placeholders: the managers' links, the fixed-size arrays, the list rows' templates and the buttons.
using System;
using System.Linq;
using UnityEngine;
using EHomeType = LauncherManager.EHomeType;

public static partial class Scenes
{
	static int s_pieces;
	static readonly System.Collections.Generic.HashSet<UnityEngine.Object> s_equipPrefabs = new System.Collections.Generic.HashSet<UnityEngine.Object>();

	static void RegisterEquip()
	{
		LoadedPrefab("UI/Common/root_popup_AI", PopupAI);
		LoadedPrefab("UI/Common/PopupSort", PopupSort);
		LoadedPrefab("UI/Common/PopupAddRenkin", PopupAddRenkin);
		LoadedPrefab("UI/Common/PopupEquipMix01", popup => Confirm(popup.AddComponent<EquipMixConfirm>()));
		LoadedPrefab("UI/Common/PopupEquipMix02", PopupEvolConfirm);
		LoadedPrefab("UI/Common/PopupShopItem", PopupShopItem);
		Menu("EquipRoot", EHomeType.eEQUIPROOT, typeof(HomeManager), r => EquipRoot(r[0]));
		SubScene("PartyEdit", EHomeType.ePARTYEDIT, typeof(HomeManager_PartyEdit), r => PartyEdit((PartyEditManager)r[2], (PartyEditSelectUnit)r[3]), typeof(PartyEditManager), typeof(PartyEditSelectUnit));
		SubScene("Equip", EHomeType.eEQUIP, typeof(HomeManager), r => Equip((EquipMenuManager)r[2], (EquipMenuChara)r[3]), typeof(EquipMenuManager), typeof(EquipMenuChara));
		SubScene("EquipCharaSelect", EHomeType.eEQUIPCHARASELECT, typeof(HomeManager), r => EquipCharaSelect((EquipCharaUnit)r[2]), typeof(EquipCharaUnit));
		// The smithy's screens: the launcher loads them as scenes of their own from outside the
		// smithy (the root, the mix and the sale, with the launcher), and over each other inside it.
		Smithy("EquipMixRoot", EHomeType.eEQUIPMIXROOT, (launcher, r) => MixRoot(launcher, (EquipMixRoot)r[0]), typeof(EquipMixRoot));
		Smithy("EquipMix", EHomeType.eEQUIPMIX, (launcher, r) => Mix((EquipMixManager)r[0]), typeof(EquipMixManager));
		Smithy("EquipSell", EHomeType.eEQUIPSELL, (launcher, r) => EquipSell((EquipSellManager)r[0]), typeof(EquipSellManager));
		SubScene("EquipEvol", EHomeType.eEQUIPEVOL, typeof(HomeManager), r => Evol((EquipEvolManager)r[2]), typeof(EquipEvolManager));
		SubScene("EquipCreator", EHomeType.eEQUIPCREATOR, typeof(HomeManager), r => Creator((CreatorManager)r[2]), typeof(CreatorManager));
		SubScene("MaterialList", EHomeType.eMATERIALLIST, typeof(HomeManager), r => MaterialList((MaterialListManager)r[2]), typeof(MaterialListManager));
		SubScene("MaterialSell", EHomeType.eMATERIALSELL, typeof(HomeManager), r => MaterialSell((MaterialSellManager)r[2]), typeof(MaterialSellManager));
		SubScene("ModifierList", EHomeType.eMODIFIERLIST, typeof(HomeManager), r => ModifierList((ModifierListManager)r[2]), typeof(ModifierListManager));
		SubScene("ModifierSale", EHomeType.eMODIFIERSALE, typeof(HomeManager), r => ModifierSell((ModifierSellManager)r[2]), typeof(ModifierSellManager));
	}

	/// <summary>The smithy's root: the smith and the creator (their models' places, a button that
	/// calls each out), and the buttons to the mix, the evolution and the creator (the launcher's).</summary>
	static void MixRoot(LauncherManager launcher, EquipMixRoot root)
	{
		root.m_campaign = Pieces<UISprite>(root, "campaign", 3).Select(c => { c.gameObject.SetActive(false); return c.gameObject; }).ToArray();
		root.m_goCharaLive2D = new[] { Piece<Transform>(root, "smith").gameObject, Piece<Transform>(root, "creator").gameObject };
		root.m_charaMessage = Pieces<UILabel>(root, "message", 2);
		Wire(launcher, "OnPressEquipMix", Piece<UIButton>(root, "OnPressEquipMix"));
		Wire(launcher, "OnPressEquipEvol", Piece<UIButton>(root, "OnPressEquipEvol"));
		Wire(launcher, "OnPressEquipSell", Piece<UIButton>(root, "OnPressEquipSell"));
		Wire(launcher, "GotoCreator", Piece<UIButton>(root, "GotoCreator"));
		Wire(root, "OnBlacksmith");
		Wire(root, "OnCreator");
	}

	/// <summary>The mix: the base's list, then the materials' list (a row a piece, a touch picks it),
	/// the base's figures, the cost with its button, the confirmation and the result's show.</summary>
	static void Mix(EquipMixManager mix)
	{
		Link(ref mix.m_animBaseWindow, mix.m_baseWindow.gameObject.AddComponent<AnimationController>());
		Link(ref mix.m_animMixWindow, mix.m_materialWindow.gameObject.AddComponent<AnimationController>());
		EquipList(mix.m_baseWindow, mix, "selectEquipBase", EquipSort.ESaveGroup.eMIX_BASE);
		EquipList(mix.m_materialWindow, mix, "selectEquipMix", EquipSort.ESaveGroup.eMIX_MATERIAL);
		Wire(mix, "ChangeBaseWindow", mix.m_btnBaseSelect);
		Wire(mix, "OnSelectReset", Piece<UIButton>(mix.m_materialWindow, "OnSelectReset"));
		Wire(mix, "OnButtonGo", mix.m_mixCost.m_btmExec);
		Confirm(mix.m_confirm);
		MixShow(mix.m_rootManager);
	}

	/// <summary>The evolution: the base's list, then the recipe's materials (a row a material), the
	/// base and its result, the cost with its button, and the result's show.</summary>
	static void Evol(EquipEvolManager evol)
	{
		Link(ref evol.m_baseWindowAnim, evol.m_baseWIndow.gameObject.AddComponent<AnimationController>());
		Link(ref evol.m_evolWindowAnim, evol.m_materialWindow.gameObject.AddComponent<AnimationController>());
		EquipList(evol.m_baseWIndow, evol, "selectEquipBase", EquipSort.ESaveGroup.eEVOL_BASE);
		evol.m_materialWindow.m_materialPage.transform.SetParent(evol.m_materialWindow.m_scrollView.transform, false);
		ListRow<EquipEvolMaterialListItem>(ref evol.m_materialWindow.m_listItemPrefab, row => MaterialIconParts(row.m_icon));
		evol.m_materialWindow.gameObject.SetActive(false);
		Link(ref evol.m_btnBack, Wire(evol, "ChangeBaseWindow", Piece<UIButton>(evol.m_materialWindow, "ChangeBaseWindow")));
		Wire(evol, "OnButtonExec", evol.m_cost.m_btmExec);
		MixShow(evol.m_rootManager);
	}

	/// <summary>The creator: the pieces' list, then the plans (a modifier stone each) that fit the
	/// piece; the piece and the plan chosen, the cost with its button, the confirmation and the show.</summary>
	static void Creator(CreatorManager creator)
	{
		Link(ref creator.m_baseWindowAnim, creator.m_baseWindow.gameObject.AddComponent<AnimationController>());
		Link(ref creator.m_planWindowAnim, creator.m_palnWindow.gameObject.AddComponent<AnimationController>());
		EquipList(creator.m_baseWindow, creator, "OnEquipIcon", EquipSort.ESaveGroup.eCREATOR_BASE);
		IconPages<PlanIcon>(creator.m_palnWindow, creator, "OnPlanIcon", icon => Wire(icon, "OnButtonClick", Piece<UIButton>(icon, "OnButtonClick")));
		Link(ref creator.m_btnBack, Wire(creator, "ChangeBaseWindow", Piece<UIButton>(creator.m_palnWindow, "ChangeBaseWindow")));
		Wire(creator, "OnConfirm", creator.m_cost.m_btmExec);
		Confirm(creator.m_confirm);
		MixShow(creator.m_mixBackManager);
	}

	/// <summary>The materials held: a row a material.</summary>
	static void MaterialList(MaterialListManager list)
	{
		IconPages<MaterialIcon>(list.m_materialWindow, list, "OnSelectItem", MaterialRow);
	}

	/// <summary>The material sale: the materials (a touch picks one), how many (a digit's up and down
	/// buttons), the price, and the sale's confirmation.</summary>
	static void MaterialSell(MaterialSellManager sell)
	{
		IconPages<MaterialIcon>(sell.m_materialWindow, sell, "OnSelectItem", MaterialRow);
		MaterialSellInfo info = sell.m_materialInfo;
		info.m_selectNum = Pieces<UILabel>(info, "digit", 3);
		foreach (UILabel digit in info.m_selectNum)
		{
			WireWith(info, "AddVendNumByObject", Piece<UIButton>(digit, "up"), digit);
			WireWith(info, "SubVendNumByObject", Piece<UIButton>(digit, "down"), digit);
		}
		Link(ref sell.m_btnReady, info.m_btnReady);
		Wire(sell, "OnSellCancel", SellReady(sell, sell.m_materialReady, info.m_btnReady));
	}

	/// <summary>The equipment sale: the pieces held (a touch picks one, those worn or kept safe are
	/// greyed out), the sale's button and its confirmation.</summary>
	static void EquipSell(EquipSellManager sell)
	{
		sell.m_equipWindow.m_FilterProtect = true;
		sell.m_equipWindow.m_FilterEquipping = true;
		EquipList(sell.m_equipWindow, sell, "OnSelectEquip", EquipSort.ESaveGroup.eEQUIP_LIST);
		SellReady(sell, sell.m_sellReady, sell.m_btnReady);
	}

	/// <summary>The modifier stones held: a row a stone.</summary>
	static void ModifierList(ModifierListManager list)
	{
		IconPages<PlanIcon>(list.m_planWindow, list, null, icon => { });
	}

	/// <summary>The modifier stones' sale: the stones held (a touch picks one), the sale's button and its confirmation.</summary>
	static void ModifierSell(ModifierSellManager sell)
	{
		IconPages<PlanIcon>(sell.m_planWindow, sell, "OnSelectPlan", icon => Wire(icon, "OnButtonClick", Piece<UIButton>(icon, "OnButtonClick")));
		SellReady(sell, sell.m_sellReady, sell.m_btnReady);
	}

	/// <summary>A sale's confirmation (what it gives; sell and cancel): the sale's button sets it
	/// (the screen's OnSellReady) and opens it, its tweens show and hide it. The cancel button is returned.</summary>
	static UIButton SellReady(MonoBehaviour sell, MaterialSellReady ready, UIButton button)
	{
		Wire(sell, "OnSellReady", button);
		Wire(ready, "Open", button);
		ready.m_openTween.tweenTarget = ready.m_closeTween.tweenTarget = ready.gameObject;
		foreach (UIPlayTween tween in new[] { ready.m_openTween, ready.m_closeTween }) tween.trigger = AnimationOrTween.Trigger.OnActivate;
		ready.m_closeTween.playDirection = AnimationOrTween.Direction.Reverse;
		ready.m_closeTween.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
		ready.gameObject.AddComponent<TweenAlpha>().enabled = false;
		ready.m_openTween.transform.SetParent(sell.transform, false);
		ready.m_closeTween.transform.SetParent(sell.transform, false);
		ready.gameObject.SetActive(false);
		Wire(sell, "OnSellExecute", Piece<UIButton>(ready, "OnSellExecute"));
		return Wire(ready, "Close", Piece<UIButton>(ready, "OnSellCancel"));
	}

	/// <summary>A material's row: its touch picks it.</summary>
	static void MaterialRow(MaterialIcon icon)
	{
		MaterialIconParts(icon);
		Wire(icon, "OnButtonClick", icon.m_btnIcon);
	}

	/// <summary>A material's icon: its rarity's stars and its sale price's mark.</summary>
	static MaterialIcon MaterialIconParts(MaterialIcon icon)
	{
		icon.m_rarity = new MaterialIcon.Rarity { obj = Piece<UIGrid>(icon, "rarity") };
		icon.m_rarity.stars = Pieces<UISprite>(icon.m_rarity.obj, "star", 5);
		icon.m_sell = new MaterialIcon.Sell { obj = Piece<TweenAlpha>(icon, "sell") };
		icon.m_sell.item = Piece<UISprite>(icon.m_sell.obj, "item");
		icon.m_sell.num = Piece<UILabel>(icon.m_sell.obj, "num");
		return icon;
	}

	/// <summary>A list of equipment (a page of rows, a touch on one sends it to the screen's handler)
	/// with its sort and filter button.</summary>
	static void EquipList(EquipListWindow list, MonoBehaviour screen, string handler, EquipSort.ESaveGroup group)
	{
		list.m_sortSaveGroup = group;
		IconPages<EquipListIcon>(list, screen, handler, icon => Wire(icon, "OnButtonClick", icon.m_icon.GetComponent<UIButton>()));
		list.m_sortName = Pieces<UILabel>(list, "sort", 3);
		Wire(list, "OnSortPopup");
	}

	/// <summary>A page list's pages: a page of rows (T) whose touches go to the screen's handler.</summary>
	static void IconPages<T>(PageListBase list, MonoBehaviour screen, string handler, Action<T> row) where T : PageIconBase
	{
		list.m_sendObj = screen.gameObject;
		list.m_sendMethod = handler;
		list.m_prefabPage.SetActive(false);
		foreach (T icon in Pieces<T>(list.m_prefabPage.transform, "icon", 10)) row(icon);
	}

	/// <summary>The confirmation of a mix (the pieces, materials or plan it uses; yes and no).</summary>
	static void Confirm(EquipMixConfirm confirm)
	{
		ListRow<EquipIcon>(ref confirm.m_goArmorIconPrefab, icon => { });
		ListRow<MaterialIcon>(ref confirm.m_goMaterialIconPrefab, icon => MaterialIconParts(icon));
		ListRow<PlanIcon>(ref confirm.m_goCreatorIconPrefab, icon => { });
		Wire(confirm, "OnExecButton");
		Wire(confirm, "OnCancelButton");
		confirm.gameObject.SetActive(false);
	}

	/// <summary>The show of a mix, an evolution or a creation: the cards going in (a ring of ten
	/// places), an effect a kind, the result's card (its success marks, a tap to go on) and the
	/// level-up's figures (a tap on them goes on); each waits on a tap of the screen.</summary>
	static void MixShow(MixBackManager show)
	{
		show.m_goTouchScreen.AddComponent<UILabel>().text = "タップしてください";
		show.m_goTouchScreen.SetActive(false);
		EquipMixDir direction = Renew(ref show.m_sDirection);
		direction.m_mixList = Pieces<Transform>(direction.m_mixListRoot.transform, "place", 10).Select(place =>
		{
			Piece<MeshRenderer>(Piece<Transform>(place, "card_s"), "card_texture");
			Piece<ParticleSystem>(Piece<Transform>(place, "material"), "material_particle");
			return place.gameObject;
		}).ToArray();
		direction.m_effectList = Pieces<Transform>(direction, "effect", (int)EquipMixDir.EEffectType.eMAX).Select(e => e.gameObject).ToArray();
		EquipMixCardGet card = Renew(ref show.m_sCardGet);
		card.m_successObjects = Pieces<Transform>(card, "success", (int)EquipMixCardGet.ESuccess.eMAX).Select(e => e.gameObject).ToArray();
		EquipMixLevelUp levelUp = Renew(ref show.m_sLevelUp);
		foreach (Animation clip in new[] { levelUp.m_lvUp, levelUp.m_lvOver }) clip.clip = new AnimationClip { name = clip.name };
		Wire(levelUp, "OnTap", levelUp.m_tauchScreen.gameObject.AddComponent<UIButton>());
		foreach (Component part in new Component[] { direction, card, levelUp }) part.gameObject.SetActive(false);
	}

	/// <summary>A smithy's scene: its menu with the screen's managers under it; loaded as a scene of
	/// its own it holds BootStrap and the launcher (one scene with its menu: single mode), added over
	/// the smithy's other screens it is the menu alone (the launcher there is the one already shown).</summary>
	static void Smithy(string scene, EHomeType type, Action<LauncherManager, Component[]> setup, params Type[] managers)
	{
		var roots = new Type[managers.Length + 3];
		roots[0] = typeof(BootStrap);
		roots[1] = typeof(LauncherManager);
		roots[2] = typeof(HomeManager);
		managers.CopyTo(roots, 3);
		Application.RegisterScene(scene, r =>
		{
			GameScene(r);
			var launcher = (LauncherManager)r[1];
			var menu = (HomeManager)r[2];
			menu.m_eSceneType = type;
			for (int i = 3; i < r.Length; i++) r[i].transform.SetParent(menu.transform, false);
			LauncherManager shown = UnityEngine.Object.FindObjectOfType<LauncherManager>();
			if (shown != null)
			{
				// The screen's own launcher stays off, and goes with the menu.
				launcher.enabled = false;
				launcher.transform.SetParent(menu.transform, false);
				launcher.gameObject.SetActive(false);
			}
			else
			{
				ShopLauncher(launcher, menu, type);
				shown = launcher;
			}
			setup?.Invoke(shown, r.Skip(3).ToArray());
		}, roots);
	}

	/// <summary>The equipment's root menu: the buttons to its screens (the launcher's), the
	/// character choice of the equipment, the smithy, the material list and sale, the equipment sale,
	/// the modifier stones' list and sale.</summary>
	static void EquipRoot(Component menu)
	{
		LauncherManager launcher = UnityEngine.Object.FindObjectOfType<LauncherManager>();
		foreach (string handler in new[] { "GotoEquipCharaSelect", "GotoEquipMixRoot", "GotoMaterialList", "GotoMaterialSell", "GotoEquipSell", "GotoModifierList", "GotoModifierSell" })
			Wire(launcher, handler, Piece<UIButton>(menu, handler));
	}

	/// <summary>Party edit: a page a party (its grid of 3x3 places, its buttons), the leader choice,
	/// the unit list that picks a place's character, the equipment tab's list and the AI popup.</summary>
	static void PartyEdit(PartyEditManager edit, PartyEditSelectUnit select)
	{
		// The pages scroll sideways in the view; the one in its middle is the party shown.
		UIGrid pages = edit.m_sCenter.gameObject.AddComponent<UIGrid>();
		pages.cellWidth = 640f;
		edit.m_sCenter.transform.SetParent(edit.m_sView.transform, false);
		edit.m_sView.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 640f, 960f);
		var leader = Piece<PartyEditLeaderChange>(edit, "LeaderChange");
		leader.gameObject.SetActive(false);
		leader.m_asPlate = Pieces<PartyEditLeaderChangeItem>(leader.m_sGrid, "plate", 4);
		foreach (PartyEditLeaderChangeItem plate in leader.m_asPlate) WireWith(leader, "OnSelect", plate.m_sDecideButton, plate);
		Wire(leader, "OnClose");
		for (int no = 1; no <= 3; no++)
		{
			var party = Piece<PartyEditPartyInfo>(edit.m_sCenter, "party" + no);
			party.m_iPartyID = no;
			Link(ref party.m_sChangeLeaderWindow, leader);
			party.m_agoMainpartyIcon = new[] { Piece<UISprite>(party, "main").gameObject, Piece<UISprite>(party, "sub").gameObject };
			party.m_goMovePosiBoard.SetActive(false);
			party.m_asGrid = Pieces<PartyEditUnitInfo>(party, "unit", 9);
			foreach (PartyEditUnitInfo unit in party.m_asGrid)
			{
				// A place shows the character (its figures and buttons), the helper's mark, or the button that picks one.
				foreach (Component part in new Component[] { unit.m_sLV, unit.m_sName, unit.m_sAI, unit.m_sHP, unit.m_sATK, unit.m_sDEF, unit.m_sCost, unit.m_goLeader.transform,
					unit.m_sWeponType, unit.m_sCharaIcon, unit.m_sElement, unit.m_sChangeCharaBtn, unit.m_sAIBtn })
					part.transform.SetParent(unit.m_goCharaRoot.transform, false);
				foreach (GameObject part in new[] { unit.m_goCharaRoot, unit.m_goFriendRoot, unit.m_sChangePosiBtn.gameObject })
					part.transform.SetParent(unit.m_goInfoRoot.transform, false);
				unit.m_sSelectText.transform.SetParent(unit.m_goSelBtnRoot.transform, false);
				unit.m_goFriendRoot.AddComponent<UILabel>().text = "フレンド";
				Piece<LongTapButton>(unit, "LongTap");
				Wire(unit, "OnSelectUnit", unit.m_goSelBtnRoot.AddComponent<UIButton>());
				Wire(unit, "OnSelectUnit", unit.m_sChangeCharaBtn);
				Wire(unit, "OnChangePosition", unit.m_sChangePosiBtn);
				Wire(unit, "OnChangeAI", unit.m_sAIBtn);
			}
			Wire(party, "Reset", party.m_sResetButton);
			Wire(party, "OnChangeLeader", party.m_sLeaderChangeButton);
			Wire(party, "OnChangeMainParty", party.m_sMainPartyButton);
			Wire(party, "Decide");
		}
		// The tabs: the parties' places, and their equipment.
		edit.m_sTabs = Pieces<UIToggle>(edit, "tab", 2);
		foreach (UIToggle tab in edit.m_sTabs) { tab.group = 13; tab.gameObject.AddComponent<UIButton>(); }
		edit.m_sTabs[0].startsActive = true;
		edit.m_sTabs[1].gameObject.AddComponent<UIToggledObjects>().activate.Add(edit.m_sEquipInfo.gameObject);
		Wire(edit, "OnDispEquipList", edit.m_sTabs[1].GetComponent<UIButton>());
		NGUITools.AddMissingComponent<BoxCollider>(edit.m_sTabs[0].gameObject).size = Vector3.zero;
		ListRow<PartyEditEquipInfo>(ref edit.m_sEquipInfo.m_goPrefab, row => WireWith(edit.m_sEquipInfo, "OnGotoEquip", Piece<UIButton>(row, "OnGotoEquip"), row));
		Wire(edit, "ExitConfirm");

		Link(ref select.m_sPartyListWindow, edit);
		ListRow<PartyEditSelectUnitInfo>(ref select.m_goListItemPrefab, row =>
		{
			WireWith(select, "OnSelectUnit", row.m_sButton, row);
			Wire(row, "OnDispAbility", row.m_sAbilityBtn);
			row.m_goStateMask.AddComponent<BoxCollider>();
		});
		select.gameObject.AddComponent<AnimationController>().SetOutAnimEnd();
		Wire(select, "OnClose");
	}

	/// <summary>The equipment screen: the character's status with a choice button a part (they are
	/// the type choice), the list that picks a part's piece (a row a piece, with its details), the
	/// presets' window (its eight panels), the cost extension's item popup, and the buttons.</summary>
	static void Equip(EquipMenuManager equip, EquipMenuChara model)
	{
		PartyEditEquipSelect myset = equip.m_sMysetWindow;
		Renew(ref myset.m_sSkillInfo);
		Renew(ref myset.m_sAbilityInfo);
		Link(ref myset.m_sModel, model.m_charaModel);	// the presets show the screen's character
		foreach (PartyEditEquipElementTable table in new[] { equip.m_sAtkElement, equip.m_sDefElement, Renew(ref myset.m_sAtkElement), Renew(ref myset.m_sDefElement) })
			ElementTable(table);
		OwnParent(model, "chara");	// the flick tutorial hides the model by its parent
		Link(ref equip.m_status.m_charaModel, model);
		Link(ref equip.m_animCharaModel, model.gameObject.AddComponent<AnimationController>());
		EquipMenuStatus status = equip.m_status;
		status.m_hp = Pieces<UILabel>(status, "hp", 3);
		status.m_atk = Pieces<UILabel>(status, "atk", 3);
		status.m_def = Pieces<UILabel>(status, "def", 3);
		var types = Piece<AnimationController>(status, "types");
		Link(ref equip.m_animTypeChoice, types);
		status.m_choiceBtn = new EquipMenuChoice[6];
		for (int i = 0; i < 6; i++)
		{
			EquipMenuChoice choice = status.m_choiceBtn[i] = Piece<EquipMenuChoice>(types, ((EEquipmentPart)i).ToString().Substring(1));
			choice.m_button = new[] { Wire(choice, "OnTap", Piece<UIButton>(choice, "OnTap")) };
			// A piece's figures show with it; an empty part hides them (SetNone).
			foreach (UILabel label in new[] { choice.m_name, choice.m_lv, choice.m_cost, choice.m_statusName, choice.m_statusNum })
				label.transform.SetParent(choice.m_statusObject.transform, false);
		}
		Wire(equip, "OnCommitTap", status.m_equipSetButton);
		Wire(equip, "OnExit");
		Wire(equip, "OnMysetLoad");
		Wire(equip, "OnMysetSave");

		// The cost extension: its button opens the item popup, a row an extension item.
		ItemUsePopup items = status.m_itemUsePopup;
		items.m_itemType = EItemType.eBOOST_CHARACTER;
		ItemRow(Renew(ref items.m_goPrefab)).gameObject.SetActive(false);
		Closing(items.gameObject);
		items.gameObject.SetActive(false);
		Wire(items, "Open", status.m_costExtendButton);
		Wire(items, "OnOpenShop");
		Wire(items, "OnClose");

		// The list of the pieces that fit the part: a page of rows, a row's touch equips it.
		EquipMenuChoiceEquip list = equip.m_equipChoice;
		Link(ref list.m_status, status);
		Link(ref list.m_charaModel, model);
		Link(ref list.m_sInOut, list.gameObject.AddComponent<AnimationController>());
		Link(ref equip.m_animEquipChoice, list.m_sInOut);
		Link(ref list.m_window.m_choice, list);
		list.m_window.m_sortSaveGroup = EquipSort.ESaveGroup.eEQUIP_MENU;
		ListPages<EquipMenuListItem>(list.m_window, row => Wire(row, "OnWeaponSelect", row.m_icon.GetComponent<UIButton>()));
		Wire(list.m_window, "OnSortPopup");
		list.m_details = new EquipMenuListDetailBase[]
		{
			Piece<EquipMenuListDetailWeapon>(list, "weapon"), Piece<EquipMenuListDetailGuard>(list, "shield"), Piece<EquipMenuListDetailGuard>(list, "head"),
			Piece<EquipMenuListDetailGuard>(list, "body"), Piece<EquipMenuListDetailAccessory>(list, "accessory1"), Piece<EquipMenuListDetailAccessory>(list, "accessory2"),
		};
		Wire(list, "OnWeaponNone");
		Wire(list, "OnChoiceEquipTap");
		Wire(list, "OnResetEquipTap");

		// The presets: eight panels (a set each) in a scrolling view; a touch on one centres it.
		Link(ref myset.m_sInOut, myset.gameObject.AddComponent<AnimationController>());
		myset.m_sGrid.transform.SetParent(myset.m_sView.transform, false);
		Link(ref myset.m_sCenter, myset.m_sGrid.gameObject.AddComponent<UICenterOnChild>());
		myset.m_sView.gameObject.AddComponent<UIPanel>();
		myset.m_asPanelList = Pieces<PartyEditEquipSet>(myset, "set", 8);
		foreach (PartyEditEquipSet set in myset.m_asPanelList)
		{
			Piece<UIGrid>(set, "parts");
			WireWith(myset.m_sCenter, "CenterOn", Piece<UIButton>(set, "CenterOn"), set.transform);
		}
		Wire(myset, "Decide", myset.m_sDecideBtn.GetComponent<UIButton>());
		Wire(myset, "Cancel");
	}

	/// <summary>The character choice of the equipment: pages of the characters held, a touch on one opens its equipment.</summary>
	static void EquipCharaSelect(EquipCharaUnit select)
	{
		select.m_sGrid.transform.SetParent(select.m_sCenter.transform, false);
		EquipCharaSelectPage page = ListRow<EquipCharaSelectPage>(ref select.m_goListItemPrefab, p => { });
		ListRow<EquipCharaUnitInfo>(ref page.m_goListItemPrefab, row => NGUITools.AddMissingComponent<BoxCollider>(row.gameObject).size = Vector3.zero);
	}

	/// <summary>An element table: a rate and an arrow an element, and the ailments a weapon gives.</summary>
	static void ElementTable(PartyEditEquipElementTable table)
	{
		table.m_sEffect = Pieces<UILabel>(table, "rate", 6);
		table.m_sArrow = Pieces<UISprite>(table, "arrow", 6);
		table.m_sAddState = new PartyEditEquipElementTable.AddState[2];
		for (int i = 0; i < table.m_sAddState.Length; i++)
		{
			var state = Piece<Transform>(table.m_sStateGrid, "state");
			table.m_sAddState[i] = new PartyEditEquipElementTable.AddState { sIcon = Piece<UISprite>(state, "icon"), sPow = Piece<UILabel>(state, "power") };
		}
	}

	/// <summary>A page list's page: a page of rows (T), each with its buttons.</summary>
	static void ListPages<T>(EquipListWindowBase<T> list, Action<T> row) where T : PageIconBase
	{
		list.m_sortName = Pieces<UILabel>(list, "sort", 3);
		list.m_prefabPage.SetActive(false);
		foreach (T icon in Pieces<T>(list.m_prefabPage.transform, "icon", 10)) row(icon);
	}

	/// <summary>An item popup's row: the item with its count, a touch uses it.</summary>
	static ItemUsePopupInfo ItemRow(ItemUsePopupInfo row)
	{
		NGUITools.AddMissingComponent<BoxCollider>(row.m_sButton.gameObject).size = Vector3.zero;
		return row;
	}

	/// <summary>A popup that its close plays away (a tween that ends in its hiding).</summary>
	static void Closing(GameObject popup)
	{
		popup.AddComponent<TweenAlpha>().enabled = false;
		UIPlayTween close = popup.AddComponent<UIPlayTween>();
		close.tweenTarget = popup;
		close.trigger = AnimationOrTween.Trigger.OnActivate;
		close.playDirection = AnimationOrTween.Direction.Reverse;
		close.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
	}

	/// <summary>The AI popup: a row an AI book (a touch uses it on the character), the shop and close buttons.</summary>
	static void PopupAI(GameObject popup)
	{
		var ai = popup.AddComponent<PartyEditPopupAI>();
		Piece<UIGrid>(ai, "grid");
		Piece<UITweenReset>(ai, "tween");
		ai.m_goPrefab.SetActive(false);
		ItemRow(Piece<ItemUsePopupInfo>(ai.m_goPrefab.GetComponent<Transform>(), "item"));
		Wire(ai, "OnOpenShop");
		Wire(ai, "OnClose");
	}

	/// <summary>The sort and filter popup: a toggle a sort order (one of them on), an attack type, a
	/// gear kind and an element; decide and close.</summary>
	static void PopupSort(GameObject popup)
	{
		var sort = popup.AddComponent<EquipSort>();
		sort.m_asSortToggle = Toggles<EquipSort.ESortType>(sort, "sort", (int)EquipSort.ESortType.eNUM, 21);
		sort.m_asAttackToggle = Toggles<EAttackType>(sort, "attack", 5, 0, 1);
		sort.m_asEquipToggle = Toggles<EEquipCategory>(sort, "equip", 4, 0, (int)EEquipCategory.eSHIELD);
		sort.m_asElementToggle = Toggles<EElement>(sort, "element", 6, 0);
		Wire(sort, "OnDecide");
		Wire(sort, "OnClose");
	}

	/// <summary>count toggles under a part of the popup, named after the values (from first) that they stand for.</summary>
	static UIToggle[] Toggles<T>(Component popup, string part, int count, int group, int first = 0)
	{
		Transform parent = Piece<Transform>(popup, part);
		var toggles = new UIToggle[count];
		for (int i = 0; i < count; i++)
		{
			toggles[i] = Piece<UIToggle>(parent, Enum.GetName(typeof(T), first + i).Substring(1));
			toggles[i].group = group;
			toggles[i].gameObject.AddComponent<UIButton>();
			NGUITools.AddMissingComponent<BoxCollider>(toggles[i].gameObject).size = Vector3.zero;
		}
		return toggles;
	}

	/// <summary>The alchemy points' shortfall: buy (the item shop) and close.</summary>
	static void PopupAddRenkin(GameObject popup)
	{
		var renkin = popup.AddComponent<PopupAddRenkin>();
		Wire(renkin, "OnBuy");
		Wire(renkin, "OnClose");
	}

	/// <summary>The evolution's confirmation when its materials fall short: the materials, yes and no.</summary>
	static void PopupEvolConfirm(GameObject popup)
	{
		var confirm = popup.AddComponent<EquipEvolConfirm>();
		ListRow<MaterialIcon>(ref confirm.m_goMaterialIconPrefab, icon => MaterialIconParts(icon));
		Wire(confirm, "OnExecButton");
		Wire(confirm, "OnCancelButton");
	}

	/// <summary>The item shop popup: a row a shop item of the kind asked (a touch buys it), close.</summary>
	static void PopupShopItem(GameObject popup)
	{
		if (popup.GetComponents<PartySelectBuyItem>().Length > 0) return;
		var shop = popup.AddComponent<PartySelectBuyItem>();
		ListRow<PartySelectBuyListitem>(ref shop.m_goListItemPrefab, row => WireWith(shop, "Buy", Piece<UIButton>(row, "Buy"), row));
		Wire(shop, "OnClose");
	}

	/// <summary>A prefab that the scripts load from Resources, as it would have been built (once a
	/// prefab: the loaded asset is what each Instantiate copies).</summary>
	static void LoadedPrefab(string path, Action<GameObject> setup)
	{
		var prefab = (GameObject)Resources.Load(path);
		if (s_equipPrefabs.Add(prefab)) setup(prefab);
	}

	/// <summary>A screen of Home (its menu with the managers under it), with BootStrap for a load of its own.</summary>
	static void SubScene(string scene, EHomeType type, Type menu, Action<Component[]> setup, params Type[] managers)
	{
		Menu(scene, type, menu, r => { GameScene(new[] { r[1] }); setup?.Invoke(r); }, new[] { typeof(BootStrap) }.Concat(managers).ToArray());
	}

	/// <summary>A part of the scene as its prefab would have built it: a blank placeholder named name
	/// under parent with component T, whose own references get blank children.</summary>
	static T Piece<T>(Component parent, string name) where T : Component
	{
		T piece = (T)Resources.Load("Scenes/Equip/" + name + "#" + s_pieces++, typeof(T));
		piece.name = name;
		piece.transform.SetParent(parent.transform, false);
		return piece;
	}

	/// <summary>count parts of one name under parent (a fixed-size array of the scene).</summary>
	static T[] Pieces<T>(Component parent, string name, int count) where T : Component
	{
		var pieces = new T[count];
		for (int i = 0; i < count; i++) pieces[i] = Piece<T>(parent, name);
		return pieces;
	}

	/// <summary>A list row's prefab (hidden, as prefabs are) with its script and buttons: a part of
	/// its own in the blank one's place, so that the row's own parts get their placeholders.</summary>
	static T ListRow<T>(ref GameObject prefab, Action<T> setup) where T : Component
	{
		T row = Piece<T>(prefab.transform.parent, prefab.name);
		UnityEngine.Object.DestroyImmediate(prefab);
		prefab = row.gameObject;
		prefab.SetActive(false);
		setup(row);
		return row;
	}

	/// <summary>A part of its own in place of a blank one deep in the scene (whose parts the
	/// placeholders' depth limit left unset).</summary>
	static T Renew<T>(ref T reference) where T : Component
	{
		T part = Piece<T>(reference.transform.parent, reference.name);
		Link(ref reference, part);
		return part;
	}

	/// <summary>A button that calls handler with the object given (a row, a plate) as its argument.</summary>
	static void WireWith(MonoBehaviour target, string handler, UIButton button, UnityEngine.Object argument)
	{
		NGUITools.AddMissingComponent<BoxCollider>(button.gameObject).size = Vector3.zero;
		var call = new EventDelegate(target, handler);
		call.parameters[0].value = argument;
		button.onClick.Add(call);
	}
}

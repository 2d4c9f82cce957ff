// The shop area's scenes: Shop (the bazaar: gacha, the item shops), Whale (the blessing shop and
// the exchange shops), the cash shop popup (PopupShopCash) that they and the launcher open, and the
// scenes a gacha's reveal leads to. What they would hold beside the blank placeholders: the managers
// and their links, the list items' templates, the fixed-size arrays, the clips the code plays by
// name, an object of its own around what the code hides by its parent, and the buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static readonly HashSet<UnityEngine.Object> s_shopTemplates = new HashSet<UnityEngine.Object>();

	static void RegisterShop()
	{
		Application.RegisterScene("Shop", roots => { GameScene(roots); Shop(roots); }, typeof(BootStrap), typeof(LauncherManager), typeof(HomeManagerBase),
			typeof(ShopManager), typeof(GachaManager), typeof(GachaConfirm), typeof(GachaPickupWindow), typeof(GachaEffectManager),
			typeof(ItemShopManager), typeof(ItemShopManager), typeof(ItemShopManager), typeof(ItemShopManager), typeof(UICamera));
		Application.RegisterScene("Whale", roots => { GameScene(roots); Whale(roots); }, typeof(BootStrap), typeof(LauncherManager), typeof(HomeManagerBase),
			typeof(WhaleManager), typeof(WhaleBlessingNow), typeof(WhaleBlessingEffect), typeof(TradeShopManager), typeof(TradeEquipShopManager),
			typeof(WhaleCardEffetcManager), typeof(GachaEffectManager), typeof(UICamera));
		CashShop((GameObject)Resources.Load("UI/Common/PopupShopCash"));
		InfoWindow<DetailEquip>("UI/Info/InfoArmor", info => info.m_sAnim);
		InfoWindow<DetailModifier>("UI/Info/InfoArmorPlan", info => info.m_sAnim);
	}

	/// <summary>A detail window's prefab (equipment, modifier): its close button, and its end once the out animation ends.</summary>
	static void InfoWindow<T>(string path, Func<T, AnimationController> anim) where T : MonoBehaviour
	{
		var prefab = (GameObject)Resources.Load(path);
		if (!s_shopTemplates.Add(prefab)) return;
		var info = prefab.AddComponent<T>();
		Wire(info, "OnClose");
		anim(info).m_goOutEndReceiver = prefab;
		anim(info).m_sOutEndMethod = "OnCloseEnd";
	}

	/// <summary>The launcher of a scene of its own (single mode: the menu it shows is in the scene), as Home's.</summary>
	static void ShopLauncher(LauncherManager launcher, HomeManagerBase menu, LauncherManager.EHomeType type)
	{
		Launcher(launcher);
		launcher.m_bSingleMode = true;
		menu.m_eSceneType = type;
	}

	static void Shop(Component[] roots)
	{
		var shop = Root<ShopManager>(roots);
		var gacha = Root<GachaManager>(roots);
		var confirm = Root<GachaConfirm>(roots);
		var effect = Root<GachaEffectManager>(roots);
		ShopLauncher(Root<LauncherManager>(roots), Root<HomeManagerBase>(roots), LauncherManager.EHomeType.eSHOP);
		Link(ref shop.m_sGacha, gacha);
		Fades(confirm.m_sAnim);
		Link(ref gacha.m_sShopManager, shop);
		Link(ref shop.m_sGetEffect, effect);
		Link(ref gacha.m_sGetEffect, effect);
		Clips(shop.m_sAnimation, "18_bazaar_obj_in");
		Wire(shop, "OnOpenCashWindow");
		// The item shops, one a kind (EKind), each opened by its tab.
		shop.m_sItemShop = roots.OfType<ItemShopManager>().ToArray();
		for (int i = 0; i < shop.m_sItemShop.Length; i++)
		{
			shop.m_sItemShop[i].m_eKind = (ItemShopManager.EKind)i;
			Link(ref shop.m_sItemShop[i].m_goListItemPrefab, Template<ItemShopListItem>("ItemShopListItem", row => Wire(row, "Buy", row.m_sBuyButton)).gameObject);
			Wire(shop.m_sItemShop[i], "Open");
		}
		// A window an EInitDispTab, with its tabs: none on top, the paid gachas, the normal, challenge and event gachas, the item shops.
		int[] tabs = { 0, 2, 3, shop.m_sItemShop.Length };
		shop.m_windowList = tabs.Select((count, w) =>
		{
			var window = new ShopManager.WindowShop { m_inTween = Child<UIPlayTween>(shop.transform, "Window" + w) };
			window.m_TabList = Enumerable.Range(0, count).Select(t => Child<UIToggle>(window.m_inTween.transform, "Tab" + t)).ToArray();
			return window;
		}).ToArray();

		// The gacha: its kinds (each shown once it is on sale) with their price buttons and badges, the free tickets' tabs, the lineup window.
		Wire(gacha, "Open");
		Clips(gacha.m_sAnimation, "gacha_stay_loop", "gacha_tap");
		TouchArea(gacha.m_goTouchScreen);
		OwnParent(gacha.m_sFreeBadge, "FreeBadge");
		gacha.m_asFreeGachaToggleList = Enumerable.Range(0, 3).Select(i => Child<UIToggle>(gacha.transform, "FreeTab" + i)).ToArray();
		gacha.m_agoFreeGachaPriceList = Enumerable.Range(0, 3).Select(i => Child<Transform>(gacha.transform, "FreePrice" + i).gameObject).ToArray();
		foreach (GachaPriceInfo info in new[] { gacha.m_sNormalPriceInfo, gacha.m_sPremiamPriceInfo })
			info.m_asPricePlate = Enumerable.Range(0, 2).Select(i =>
			{
				Transform plate = Child<Transform>(info.transform, "Plate" + i);
				return new GachaPriceInfo.PriceInfo { sNum = Child<UILabel>(plate, "sNum"), sIcon = Child<UITexture>(plate, "sIcon") };
			}).ToArray();
		foreach (GachaItemBase item in new GachaItemBase[] { gacha.m_sNormalGacha, gacha.m_sEventGacha, gacha.m_sChalGacha }) OwnParent(item.m_sBadge, "Badge");
		gacha.m_sChalGacha.m_vPriceList = new List<PriceList> { Price(gacha.m_sChalGacha, "Price0"), Price(gacha.m_sChalGacha, "Price1") };
		foreach (MonoBehaviour kind in new MonoBehaviour[] { gacha.m_sNormalGacha, gacha.m_sEventGacha, gacha.m_sChalGacha, gacha.m_sCountryGacha, gacha.m_sPremiamEventGacha })
			kind.gameObject.SetActive(false);
		var pickup = Root<GachaPickupWindow>(roots);
		Pickup(pickup);
		foreach (GachaItemList list in new[] { gacha.m_sCountryGacha, gacha.m_sPremiamEventGacha })
		{
			list.m_vPriceList = new List<PriceList> { Price(list, "Price") };
			Link(ref list.m_sPickupWindow, pickup);
			Link(ref list.m_goLineupPrefab, Template<GachaLineup>("GachaLineup", row => Stars(row.m_sCardInfo)).gameObject);
			Wire(list, "OnDispLineup");
		}

		// The confirmation of a draw, shown when a price is chosen: one, or the set.
		Link(ref confirm.m_sManager, gacha);
		foreach (Component part in new Component[] { confirm.m_sTitle, confirm.m_sNum, confirm.m_sLotteryBtn, confirm.m_sPrice, confirm.m_goSetButton.transform, confirm.m_sSetPrice, confirm.m_sSetCount, confirm.m_sGrid })
			part.transform.SetParent(confirm.m_sAnim.transform, false);
		confirm.m_sAnim.gameObject.SetActive(false);
		Wire(confirm, "Lottery", confirm.m_sLotteryBtn);
		Wire(confirm, "LotterySet", confirm.m_sSetLotteryBtn).transform.SetParent(confirm.m_goSetButton.transform, false);
		Reveal(effect);
	}

	/// <summary>The lineup window: its rates' rows, and the templates of its equipment and modifier rows.</summary>
	static void Pickup(GachaPickupWindow pickup)
	{
		GachaPickupRateInfo rates = pickup.m_sRarity;
		foreach (UILabel label in new[] { rates.m_sSSR, rates.m_sSR, rates.m_sR, rates.m_sModifier }) OwnParent(label, "Row");
		Link(ref pickup.m_sSSRPrefab, Template<GachaLineup>("GachaLineup", row => Stars(row.m_sCardInfo)).gameObject);
		Link(ref pickup.m_sSRPrefab, Template<GachaLineupMini>("GachaLineupMini", row => Stars(row.m_sInfo)).gameObject);
		Link(ref pickup.m_sModifierPrefab, Template<GachaLinupModifier>("GachaLinupModifier", null).gameObject);
	}

	/// <summary>The reveal of what a draw or a trade gave: its clips, the summary list (ten slots, a set's draws), skip, sell and mix.</summary>
	static void Reveal(GachaEffectManager effect)
	{
		effect.gameObject.SetActive(false);
		effect.m_goSkipObj.SetActive(false);
		Clips(effect.m_sAnimation, "armor_dir", "armor_dir_gacha");
		GachaEffect_List list = effect.m_sCardList;
		list.m_asIconList = Copies<EquipListIcon>("EquipListIcon", list, 10);
		list.m_asModifierIconList = Copies<PlanIcon>("PlanIcon", list, 10);
		// The list takes the touch once it is in: a touch anywhere (on top of the rest) closes it.
		list.m_sAnim.m_goInEndReceiver = list.gameObject;
		list.m_sAnim.m_sInEndMethod = "OnBlingin";
		TouchArea(list.m_sTrigger.gameObject);
		TouchArea(effect.m_goTapScreenObj);
		Wire(effect, "OnSkipAll").transform.SetParent(effect.m_goSkipObj.transform, false);
		Wire(effect, "OnSell").transform.SetParent(list.transform, false);
		Wire(effect, "OnMix").transform.SetParent(list.transform, false);
	}

	static void Whale(Component[] roots)
	{
		var whale = Root<WhaleManager>(roots);
		var effect = Root<WhaleCardEffetcManager>(roots);
		ShopLauncher(Root<LauncherManager>(roots), Root<HomeManagerBase>(roots), LauncherManager.EHomeType.eWHALE);
		Link(ref whale.m_goBlessingEffect, Root<WhaleBlessingEffect>(roots).gameObject);
		whale.m_goBlessingEffect.SetActive(false);
		Link(ref whale.m_sItemShop, Root<TradeShopManager>(roots));
		Link(ref whale.m_sEquipShop, Root<TradeEquipShopManager>(roots));
		Wire(whale.m_sItemShop, "Open");
		Wire(whale.m_sEquipShop, "Open");
		Link(ref whale.m_goListItemPrefab, Template<WhaleListItem>("WhaleListItem", row => Wire(row, "Buy", row.m_sButton)).gameObject);
		Link(ref effect.m_sGetEffect, Root<GachaEffectManager>(roots));
		Reveal(effect.m_sGetEffect);
		Link(ref whale.m_sItemShop.m_goListItemPrefab, Template<TradeShopListItem>("TradeShopListItem", row => row.m_asButton = BuyButtons<TradeShopListItem.stBuyButton>(row)).gameObject);
		OwnParent(whale.m_sEquipShop.m_sBunner, "Banner");
		TradeEquipShopListItem equipRow = Template<TradeEquipShopListItem>("TradeEquipShopListItem", row =>
		{
			row.m_asButton = BuyButtons<TradeEquipShopListItem.stBuyButton>(row);
			OwnParent(row.m_sEvol, "Evol");
			Stars(row.m_sCardInfo);
			Wire(row, "OnDispDetail");
		});
		TradeModifierShopListItem modifierRow = Template<TradeModifierShopListItem>("TradeModifierShopListItem", row =>
		{
			row.m_asButton = BuyButtons<TradeModifierShopListItem.stBuyButton>(row);
			Wire(row, "OnDispDetail");
		});
		Link(ref equipRow.m_sCardEffect, effect);
		Link(ref modifierRow.m_sCardEffect, effect);
		Link(ref whale.m_sEquipShop.m_goListItemPrefab, equipRow.gameObject);
		Link(ref whale.m_sEquipShop.m_goListModifierItemPrefab, modifierRow.gameObject);
	}

	/// <summary>The cash shop popup: the products' list (a row's buy, the age prompt it opens and its confirmation), the offer wall's button, the links and the close.</summary>
	static void CashShop(GameObject popup)
	{
		if (!s_shopTemplates.Add(popup)) return;
		var shop = popup.AddComponent<PurchaseShopManager>();
		var cash = popup.AddComponent<CashShopManager>();
		shop.m_sScrollView.transform.SetParent(shop.m_goMain.transform, false);
		shop.m_sGrid.transform.SetParent(shop.m_sScrollView.transform, false);
		OwnParent(shop.m_sNoahButton, "Noah");
		Wire(shop, "OnClose").onClick.Add(new EventDelegate(cash, "OnFinished"));
		Wire(shop, "OpenTransactionURL");

		// The age prompt and its confirmation, shown when a row asks for them.
		var age = Part<PurchaseInputAge>(popup.transform, "PurchaseInputAge");
		var ageConfirm = Part<PurchaseInputAgeConfirm>(popup.transform, "PurchaseInputAgeConfirm");
		Link(ref age.m_goYearPrefab, Template<UILabel>("AgeYear", AgeRow).gameObject);
		Link(ref age.m_goMonthPrefab, Template<UILabel>("AgeMonth", AgeRow).gameObject);
		foreach (UIGrid grid in new[] { age.m_sYearGrid, age.m_sMonthGrid })
		{
			Transform view = OwnParent(grid, grid.name + "View");
			view.gameObject.AddComponent<UIPanel>();
			view.gameObject.AddComponent<UIScrollView>();
			grid.gameObject.AddComponent<UICenterOnChild>();
		}
		// What the lists' stop does (a drag here): the centred row is the choice.
		Wire(age, "OnSelectYear");
		Wire(age, "OnSelectMonth");
		UIButton next = Wire(ageConfirm, "Init", Child<UIButton>(age.transform, "Next"));
		next.onClick[0].parameters[0].value = age.m_sYear;
		next.onClick[0].parameters[1].value = age.m_sMonth;
		Show(next, ageConfirm.gameObject);
		Wire(ageConfirm, "Decide");
		age.gameObject.SetActive(false);
		ageConfirm.gameObject.SetActive(false);

		// A product's row (a template in the popup): its buy button, and the age prompt it opens when the server asks for the birthday.
		var row = Part<PurchaseListItem>(popup.transform, "PurchaseListItem");
		Wire(row, "Buy");
		Show(Child<Transform>(row.transform, "AgePrompt"), age.gameObject);
		row.gameObject.SetActive(false);
		Link(ref shop.m_goListItemPrefab, row.gameObject);
	}

	/// <summary>A year's or a month's row: a touch centres it in its list.</summary>
	static void AgeRow(UILabel row) { row.gameObject.AddComponent<UICenterOnClick>(); }

	/// <summary>An object that takes a touch anywhere on the screen, over what is under it.</summary>
	static void TouchArea(GameObject area)
	{
		NGUITools.AddMissingComponent<BoxCollider>(area).size = new Vector3(Screen.width, Screen.height, 0f);
		NGUITools.AddMissingComponent<UIWidget>(area).depth = 100;
	}

	/// <summary>A tween player on an object that shows target (its click, or a script's Play).</summary>
	static void Show(Component on, GameObject target)
	{
		var tween = on.gameObject.AddComponent<UIPlayTween>();
		tween.tweenTarget = target;
		tween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
	}

	static T Root<T>(Component[] roots) { return roots.OfType<T>().First(); }

	/// <summary>Points a reference at what the scene holds for it, in place of its blank placeholder (which goes).</summary>
	static void Link<T>(ref T reference, T value) where T : UnityEngine.Object
	{
		GameObject blank = reference is Component ? (reference as Component).gameObject : reference as GameObject;
		if (blank != null && reference != value) UnityEngine.Object.DestroyImmediate(blank);
		reference = value;
	}

	/// <summary>A list row's template (a prefab that the manager instantiates), set up once.</summary>
	static T Template<T>(string name, Action<T> setup) where T : Component
	{
		var row = (T)Resources.Load("UI/Shop/" + name, typeof(T));
		if (s_shopTemplates.Add(row) && setup != null) setup(row);
		return row;
	}

	/// <summary>n copies of a template under parent (what a scene holds several of).</summary>
	static T[] Copies<T>(string template, Component parent, int n) where T : Component
	{
		T original = Template<T>(template, null);
		return Enumerable.Range(0, n).Select(i =>
		{
			var copy = (T)UnityEngine.Object.Instantiate(original);
			copy.transform.SetParent(parent.transform, false);
			copy.name = template + i;
			return copy;
		}).ToArray();
	}

	/// <summary>A trade row's two buy buttons (its first and second price), each with its price label and currency icon.</summary>
	static B[] BuyButtons<B>(MonoBehaviour row) where B : struct
	{
		return new[] { "BuyPrio1", "BuyPrio2" }.Select(handler =>
		{
			UIButton button = Wire(row, handler);
			object b = new B();
			typeof(B).GetField("sButton").SetValue(b, button);
			typeof(B).GetField("sPrice").SetValue(b, Child<UILabel>(button.transform, "sPrice"));
			typeof(B).GetField("sMoneyIcon").SetValue(b, Child<UISprite>(button.transform, "sMoneyIcon"));
			return (B)b;
		}).ToArray();
	}

	/// <summary>An equipment card's rarity stars (five at most).</summary>
	static void Stars(GachaCardInfo card)
	{
		card.m_agoRarityStar = Enumerable.Range(0, 5).Select(i => Child<Transform>(card.transform, "Star" + i).gameObject).ToArray();
	}

	/// <summary>A gacha's price button (of a list of them): the currency's icon, the count, the button.</summary>
	static PriceList Price(Component owner, string name)
	{
		Transform price = Child<Transform>(owner.transform, name);
		return new PriceList { sPriceIcon = Child<UITexture>(price, "sPriceIcon"), sPriceCount = Child<UILabel>(price, "sPriceCount"), sButton = Child<UIButton>(price, "sButton") };
	}

	/// <summary>The clips the code plays by name on an animation.</summary>
	static void Clips(Animation animation, params string[] names)
	{
		foreach (string name in names) animation.AddClip(new AnimationClip { name = name }, name);
	}

	/// <summary>Puts an object under a new object of its own in its place, for code that shows or hides it by its parent.</summary>
	static Transform OwnParent(Component c, string name)
	{
		Transform parent = Child<Transform>(c.transform.parent, name);
		c.transform.SetParent(parent, false);
		return parent;
	}
}

/*
 * Builds NGUI widgets on new GameObjects and drives them with engine frames and UICamera.Click,
 * then checks what game scripts do with them. Receiver stands in for the object a script reports
 * to, by method name, and records each call. Icon and Pages are minimal subclasses that let
 * PageListBase build real pages. The cases cover a BGBlack fade in and out, ScrollListArrow
 * visibility at each end of a clipped list, UISpriteAnimationEX frame order, and a page list's
 * filling and click forwarding.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Game scripts that work through NGUI widgets: fades, list arrows, sprite animation, page lists.
	public class NguiScreenTests : EngineTest
	{
		/// <summary>
		/// Its methods are private and reached only by the names "Shown" and "OnIcon", so calls
		/// shows which messages arrived and in what order.
		/// </summary>
		public class Receiver : MonoBehaviour
		{
			public List<string> calls = new List<string>();
			void Shown() { calls.Add("Shown"); }
			void OnIcon(PageIconBase icon) { calls.Add("icon " + icon.name); }
		}

		/// <summary>
		/// value starts at -1, so an icon the page list never filled keeps that value.
		/// </summary>
		public class Icon : PageIconBase { public int value = -1; }

		public class Pages : PageListBase
		{
			/// <summary>
			/// CreatePage is given the items and a setter, which writes one item into one icon.
			/// </summary>
			public void Make(List<int> items) { CreatePage<Icon, int>(items, (icon, v) => icon.value = v); }
		}

		[Fact]
		public void BackgroundFadesInThenCallsBackAndFadesOutToHidden()
		{
			var go = new GameObject("Black");
			var tex = go.AddComponent<UITexture>();
			var black = go.AddComponent<ADV.BGBlack>();
			var receiver = new GameObject("Adv").AddComponent<Receiver>();

			black.Disp(0.5f, receiver, "Shown");
			Frames(7);
			// The fade takes 0.5 s, and after seven frames it is checked as partway in. The
			// callback must not have fired yet.
			Assert.InRange(tex.alpha, 0.3f, 0.7f);
			Assert.Empty(receiver.calls);
			Frames(10);
			Assert.Equal(1f, tex.alpha);
			// The callback arrives only once alpha has reached 1.
			Assert.Equal(new[] { "Shown" }, receiver.calls);

			black.DispFinish();	// drops the finished fade, so the next one starts afresh
			Frames(1);
			black.Delete(0.5f);
			Frames(10);
			// Ten frames into the 0.5 s fade-out the object is still active, and seven frames
			// later it has been deactivated with alpha 0.
			Assert.True(go.activeSelf);
			Frames(7);
			Assert.False(go.activeSelf);
			Assert.Equal(0f, tex.alpha);
		}

		[Fact]
		public void ListArrowsPointAtTheEndsOutsideTheClippedView()
		{
			var view = new GameObject("View").AddComponent<UIScrollView>();
			view.movement = UIScrollView.Movement.Vertical;
			view.panel.clipping = UIDrawCall.Clipping.SoftClip;
			// The clip region is 300 high, while five cells of 100 make the content 500 high. The
			// list therefore starts with more content below the view than fits in it.
			view.panel.baseClipRegion = new Vector4(0f, 0f, 400f, 300f);
			var grid = new GameObject("Grid").AddComponent<UIGrid>();
			grid.transform.parent = view.transform;
			grid.transform.localPosition = new Vector3(0f, 100f, 0f);
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellHeight = 100f;
			var center = grid.gameObject.AddComponent<UICenterOnChild>();
			for (int i = 0; i < 5; i++)
			{
				var item = new GameObject("item" + i).AddComponent<UISprite>();
				item.height = 80;
				item.transform.parent = grid.transform;
			}
			grid.Reposition();
			var up = new GameObject("up");
			var down = new GameObject("down");
			var arrows = new GameObject("Arrows").AddComponent<ScrollListArrow>();
			arrows.m_sScrollView = view;
			arrows.m_sCenter = center;
			// Only the last two slots are filled, and the test checks these two as the up and down
			// arrows.
			arrows.m_goArrow = new GameObject[] { null, null, up, down };
			arrows.Reset();

			Frames(2);
			Assert.False(up.activeSelf);
			Assert.True(down.activeSelf);

			view.MoveRelative(new Vector3(0f, 400f, 0f));	// scrolled to the bottom
			Frames(1);
			Assert.True(up.activeSelf);
			Assert.False(down.activeSelf);
		}

		[Fact]
		public void SpriteAnimationStepsThroughThePrefixedSpritesInOrderAndStopsWithoutLoop()
		{
			var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
			// The list is out of name order and has one sprite without the prefix. The expected
			// sequence shows the animation sorts by name and skips "idle".
			atlas.spriteList = new List<UISpriteData>
			{
				new UISpriteData { name = "walk_02", width = 20, height = 30 },
				new UISpriteData { name = "idle", width = 5, height = 5 },
				new UISpriteData { name = "walk_03", width = 30, height = 30 },
				new UISpriteData { name = "walk_01", width = 10, height = 30 },
			};
			var go = new GameObject("Chara");
			// The object stays inactive while the animation is set up, so the component's start-up
			// runs only after the prefix, timing and atlas are in place.
			go.SetActive(false);
			var anim = go.AddComponent<UISpriteAnimationEX>();
			// The test expects a UISprite to exist on the object once the animation component has
			// been added.
			var sprite = go.GetComponent<UISprite>();
			sprite.atlas = atlas;
			anim.m_sSpriteNamePrefix = "walk_";
			anim.m_fChangeTime = 0.1f;
			anim.m_bLoop = false;
			go.SetActive(true);

			var seen = new List<string>();
			for (int i = 0; i < 40; i++)
			{
				Frames(1);
				// Only changes of sprite are recorded, so seen is the sequence of distinct frames.
				if (seen.LastOrDefault() != sprite.spriteName) seen.Add(sprite.spriteName);
			}
			Assert.Equal(new[] { "walk_01", "walk_02", "walk_03" }, seen);
			// 30 is walk_03's width. Without looping, the last frame stays shown, with its size.
			Assert.Equal(30, sprite.width);
		}

		[Fact]
		public void PageListFillsEnoughPagesAndAClickedIconReportsToTheReceiver()
		{
			var prefab = new GameObject("Page");
			// Each page prefab holds nine clickable icons.
			for (int i = 0; i < 9; i++)
			{
				var icon = new GameObject("icon").AddComponent<Icon>();
				icon.transform.parent = prefab.transform;
				icon.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(icon, "OnButtonClick"));
			}
			prefab.SetActive(false);
			var receiver = new GameObject("Shop").AddComponent<Receiver>();
			var list = new GameObject("List").AddComponent<Pages>();
			var grid = new GameObject("Grid").AddComponent<UIGrid>();
			grid.transform.parent = list.transform;
			list.m_centerGridWindow = grid;
			list.m_prefabPage = prefab;
			list.m_sendObj = receiver.gameObject;
			list.m_sendMethod = "OnIcon";

			// 25 items at nine icons a page need three pages, which gives 27 icons named 0 to 26.
			// Items 100 to 124 fill icons 0 to 24, and the last two icons stay hidden.
			list.Make(Enumerable.Range(100, 25).ToList());

			Icon[] icons = grid.GetComponentsInChildren<Icon>(true);
			Assert.Equal(3, grid.transform.childCount);
			Assert.Equal(new[] { 0f, 200f, 400f }, grid.GetChildList().Select(t => t.localPosition.x));
			Assert.Equal(Enumerable.Range(0, 27).Select(i => i.ToString()), icons.Select(i => i.name));
			Assert.Equal(124, icons[24].value);
			Assert.False(icons[25].gameObject.activeSelf);

			// Click returns whether the touch was taken. The disabled button returns false and
			// reports nothing, so only icon 10 reaches the receiver.
			Assert.True(UICamera.Click(icons[10].gameObject));
			icons[11].GetComponent<UIButton>().isEnabled = false;
			Assert.False(UICamera.Click(icons[11].gameObject));
			Assert.Equal(new[] { "icon 10" }, receiver.calls);
		}
	}
}

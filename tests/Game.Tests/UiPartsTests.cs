/*
 * Exercises AnimationController, UITweenReset and PageGrid on bare game objects built inside each
 * test, with Frames advancing the engine loop between steps. The nested Window records, in order,
 * the end messages the controller sends to it, so one accumulated string shows which messages came
 * and in what sequence. The tween test checks position against time, and the page test reads
 * sprite names and active flags of the marks PageGrid puts under its grid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game's own UI parts that screens rest on: window in/out animation, tween replay, page marks.
	public class UiPartsTests : EngineTest
	{
		public class Window : MonoBehaviour
		{
			/// <summary>
			/// Each handler appends its word and a space, so "in out " means the in end came before
			/// the out end.
			/// </summary>
			public string ended = "";
			void OnEndInAnimation() { ended += "in "; }
			void OnEndOutAnimation() { ended += "out "; }
			void Closed() { ended += "closed "; }
		}

		/// <summary>
		/// The controller sits on a child of Window, and both clips last 0.5 s; the frame counts in
		/// the tests are set against that length.
		/// </summary>
		static AnimationController MakeController(out Window window)
		{
			window = new GameObject("Window").AddComponent<Window>();
			var part = new GameObject("Part");
			part.transform.parent = window.transform;
			part.AddComponent<Animation>();
			var ctrl = part.AddComponent<AnimationController>();
			ctrl.m_inAnimation = new AnimationClip { name = "in", length = 0.5f };
			ctrl.m_outAnimation = new AnimationClip { name = "out", length = 0.5f };
			return ctrl;
		}

		[Fact]
		public void WindowAnimatesInAndOutOnceEachAndTellsTheWindowAbove()
		{
			var ctrl = MakeController(out Window window);
			Assert.False(ctrl.IsInAnimationEnd());
			// Before anything plays, the in animation is not counted as ended, yet the controller
			// reports no animation running.
			Assert.True(ctrl.IsAnimationEnd());

			ctrl.PlayInAnimation();
			Frames(5);
			Assert.False(ctrl.IsAnimationEnd());
			// This second call does not restart the clip, so 5 + 12 frames after the first call
			// end it and only one "in " is logged.
			ctrl.PlayInAnimation();			// already coming in: not restarted
			Frames(12);
			Assert.True(ctrl.IsInAnimationEnd());
			Assert.Equal("in ", window.ended);

			ctrl.PlayOutAnimation();
			Frames(2);
			Assert.False(ctrl.IsOutAnimationEnd());
			ctrl.SetOutAnimEnd();			// skip to the end
			Frames(1);
			Assert.True(ctrl.IsOutAnimationEnd());
			Assert.Equal("in out ", window.ended);

			// With an end method set, the forced out below ends in "closed " rather than "out ",
			// as the final string shows.
			ctrl.SetOnEndMethod(window.gameObject, "Closed");
			ctrl.PlayOutAnimation();		// already out: nothing plays, nothing is told
			ctrl.PlayForceInAnimation();
			ctrl.SetInAnimEnd();
			Frames(1);
			ctrl.PlayForceOutAnimation();
			Frames(17);
			Assert.Equal("in out in closed ", window.ended);
		}

		[Fact]
		public void TweenResetReplaysItsGroupForwardAndReverse()
		{
			var go = new GameObject("Popup");
			var move = go.AddComponent<TweenPosition>();
			move.from = Vector3.zero;
			move.to = new Vector3(100f, 0f, 0f);
			move.duration = 0.5f;
			var other = go.AddComponent<TweenAlpha>();
			// The alpha tween is put in group 1 and disabled; the last check shows the reset
			// leaves that group alone.
			other.tweenGroup = 1;
			other.enabled = false;
			var reset = go.AddComponent<UITweenReset>();

			reset.ResetTweenForward();
			Frames(20);
			Assert.Equal(100f, go.transform.localPosition.x, 3);
			reset.ResetTweenForward();		// from the beginning again
			Frames(1);
			// One frame after the reset, x is near the start again, proving the tween restarted
			// rather than staying at 100.
			Assert.InRange(go.transform.localPosition.x, 0f, 20f);
			Frames(20);
			reset.ResetTweenReverse();
			Frames(20);
			Assert.Equal(0f, go.transform.localPosition.x, 3);
			Assert.False(other.enabled);
		}

		[Fact]
		public void PageMarksFollowThePageCountAndLightTheShownPage()
		{
			var grid = new GameObject("Grid").AddComponent<UIGrid>();
			var mark = new GameObject("Mark");
			mark.AddComponent<UISprite>();
			var pages = new GameObject("Pages").AddComponent<PageGrid>();
			pages.m_sGrid = grid;
			pages.m_goMarkPrefab = mark;

			// Three marks are cloned from the prefab into the grid, and the first one is lit.
			pages.Init(3);
			UISprite[] marks = grid.GetComponentsInChildren<UISprite>(true);
			Assert.Equal(3, marks.Length);
			Assert.Equal(new[] { "page_on", "page_off", "page_off" }, marks.Select(m => m.spriteName));

			// The index is zero-based: 2 lights the third mark.
			pages.Change(2);
			Assert.Equal(new[] { "page_off", "page_off", "page_on" }, marks.Select(m => m.spriteName));

			pages.Init(2);
			// Passing true counts inactive marks too: shrinking to two pages reuses the marks and
			// hides the third rather than destroying it.
			Assert.Equal(3, grid.GetComponentsInChildren<UISprite>(true).Length);
			Assert.Equal(new[] { true, true, false }, marks.Select(m => m.gameObject.activeSelf));
			pages.Change(2);				// past the pages: none lit
			Assert.DoesNotContain("page_on", marks.Take(2).Select(m => m.spriteName));
		}
	}
}

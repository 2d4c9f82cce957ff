/*
 * Drives JumpObject and SwingObject frame by frame through Player.Frame, tracking the extreme
 * positions reached, then checks that each motion returns to its start, clears IsExec and leaves
 * Player.Exceptions empty.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The scripts that chain iTween moves through their completion messages.
	public class TweenScriptTests : EngineTest
	{
		[Fact]
		public void JumpRisesByItsHeightThenLandsAndEnds()
		{
			var go = new GameObject("Chara");
			go.transform.localPosition = new Vector3(5f, 10f, 0f);
			var jump = go.AddComponent<JumpObject>();
			jump.Init(1f, 30f, go);
			float top = 10f;
			// The peak is sampled every frame: from y 10 with a height argument of 30 it must
			// reach 40.
			for (int i = 0; i < 40; i++) { Player.Frame(); top = Mathf.Max(top, go.transform.localPosition.y); }
			Assert.Equal(40f, top, 2);
			Assert.False(jump.IsExec);
			Assert.Equal(10f, go.transform.localPosition.y, 3);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void SwingGoesToBothSidesAndStopsAtTheCentre()
		{
			var go = new GameObject("Window");
			var swing = go.AddComponent<SwingObject>();
			swing.Init(0.5f, 2, 10f, go);
			float left = 0f, right = 0f;
			for (int i = 0; i < 30; i++) { Player.Frame(); left = Mathf.Min(left, go.transform.localPosition.x); right = Mathf.Max(right, go.transform.localPosition.x); }
			Assert.Equal(-10f, left, 2);
			Assert.Equal(10f, right, 2);
			Assert.False(swing.IsExec);
			Assert.Equal(0f, go.transform.localPosition.x, 3);

			// An endless swing (a negative count), then a counted one on the same component: it ends too.
			swing.Init(0.5f, -1, 10f, go);
			// One frame lets the endless swing start, so the next Init replaces a running swing,
			// not an idle one.
			Player.Frame();
			swing.Init(0.5f, 2, 10f, go);
			for (int i = 0; i < 30; i++) Player.Frame();
			Assert.False(swing.IsExec);
			Assert.Empty(Player.Exceptions);
		}
	}
}

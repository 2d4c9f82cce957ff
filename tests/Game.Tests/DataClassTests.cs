/*
 * Three separate checks, each on fresh objects: the tutorial clear lookup over a parsed list,
 * favour point totals per character, and the slash-joined path of a nested object.
 */
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Data classes as their callers fill them: LitJson maps the server's JSON onto their properties.
	public class DataClassTests : EngineTest
	{
		[Fact]
		public void TutorialCountsAsClearOnlyWithARecordedClear()
		{
			// Only cn 1 has a nonzero clear_count, so it alone counts as clear; cn 3 is absent,
			// and a new, unfilled list also answers false.
			var tutorial = JsonMapper.ToObject<TutorialInfoList>("{\"list\":[{\"cn\":1,\"clear_count\":2},{\"cn\":2,\"clear_count\":0}]}");
			Assert.True(tutorial.IsClear(1));
			Assert.False(tutorial.IsClear(2));
			Assert.False(tutorial.IsClear(3));
			Assert.False(new TutorialInfoList().IsClear(1));
		}

		[Fact]
		public void FavourPointsAddUpPerCharacter()
		{
			var fav = new FavParamList();
			fav.Add(5, 10);
			fav.Add(6, 1);
			// A negative add on cn 5 folds into its entry (10 - 3 = 7), so the count stays at two.
			fav.Add(5, -3);
			Assert.Equal(2, fav.friendly.Count);
			Assert.Equal(7, fav.friendly[0].chara.point);
			Assert.Contains("\"cn\":5", JsonMapper.ToJson(fav));
		}

		[Fact]
		public void ObjectPathNamesEveryParent()
		{
			var ui = new GameObject("UI");
			var panel = new GameObject("Panel");
			var button = new GameObject("Btn");
			panel.transform.parent = ui.transform;
			button.transform.parent = panel.transform;
			Assert.Equal("UI/Panel/Btn", Debug.GetObjectPath(button));
			Assert.Equal(string.Empty, Debug.GetObjectPath(null));
		}
	}
}

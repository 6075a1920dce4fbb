/*
 * Checks the world select screen. Tapping a world opens its level box and stops the strip from
 * scrolling, while the back button closes the box. Escape closes an open box before it leaves for
 * the main menu, whichever script updates first. A swipe across a world does not open it, and the
 * world's layers spread apart as the strip scrolls. Box and Strip fetch the level box transform
 * and the scrollable strip.
 */
using UnityEngine;
using Xunit;

public class WorldSelectTests {
	static Transform Box() {
		return GameObject.Find("LevelSelectBox").transform;
	}

	static tk2dUIScrollableArea Strip() {
		return GameObject.Find("WorldSelectScreen").GetComponent<tk2dUIScrollableArea>();
	}

	[Fact]
	public void TappingAWorldOpensItsBoxAndBackClosesIt() {
		Play play = Play.WorldSelect().Do("wait 0.1", "click WorldSelectScreen/Content/World2", "wait 1");
		Assert.True(play.Logged("InnerContainer/Title/front: World 2"));
		// An open box sits at y 7..8 and a closed one at 21.7.
		Assert.InRange(Box().localPosition.y, 7, 8);
		Assert.False(Strip().enabled);

		play.Do("click LevelSelectBox/InnerContainer/BasicButton", "wait 0.5");
		Assert.Equal(21.7f, Box().localPosition.y, 3);
		Assert.True(Strip().enabled);
		Assert.Equal(1, play.Count("[sound] button_click"));
	}

	[Fact]
	public void EscapeClosesTheBoxFirstThenLeavesForTheMainMenu() {
		// The first Escape only closes the box.
		Play play = Play.WorldSelect().Do("wait 0.1", "click WorldSelectScreen/Content/World1", "wait 1", "key Escape", "wait 1.5");
		Assert.Equal(21.7f, Box().localPosition.y, 3);
		Assert.False(play.Logged("[scene]"));
		play.Do("key Escape", "wait 0.5");
		Assert.False(play.Logged("[scene]"));
		// The second Escape leaves for the main menu; the load shows up after more than 0.5 s and
		// by 1.1 s.
		play.Do("wait 0.6");
		Assert.Equal(1, play.Count("[scene] load main"));
	}

	// Scripts run in no set order; here the world's Update comes ahead of the screen's.
	class WorldUpdatesFirst : MonoBehaviour {
		public WorldItem world;
		/// <summary>
		/// SendMessage calls the world's own Update from this component's Update.
		/// </summary>
		void Update() { world.gameObject.SendMessage("Update"); }
	}

	[Fact]
	public void EscapeOnTheBoxOnlyClosesItWhicheverScriptRunsFirst() {
		Play play = Play.WorldSelect().Do("wait 0.1", "click WorldSelectScreen/Content/World1", "wait 1");
		// The helper goes on SoundManager's object; even so, Escape must only close the box and
		// load no scene.
		GameObject.Find("SoundManager").AddComponent<WorldUpdatesFirst>().world = GameObject.Find("WorldSelectScreen/Content/World1").GetComponent<WorldItem>();
		play.Do("key Escape", "wait 1.5");
		Assert.Equal(21.7f, Box().localPosition.y, 3);
		Assert.False(play.Logged("[scene]"));
	}

	[Fact]
	public void SwipingAcrossAWorldDoesNotOpenIt() {
		Play play = Play.WorldSelect().Do("wait 0.1", "move 0 7");
		WorldItem world = GameObject.Find("WorldSelectScreen/Content/World1").GetComponent<WorldItem>();
		// Press and release are called directly around a 3-unit pointer move, which the world must
		// treat as a swipe and not as a tap.
		world.OnDown();
		play.Do("move 3 7");
		world.OnRelease();
		play.Do("wait 0.5");
		Assert.False(play.Logged("World 1"));
		Assert.False(world.zoomedToLevelSelect);
	}

	// Scroll x -2..2 spreads the layers: front ±0.9 and up to 1.1 times bigger, mid ±0.7, back ±0.3.
	[Theory]
	[InlineData(0.05f, -0.45f, 1.05f, -0.35f, -0.15f)]
	[InlineData(1, -0.9f, 1.1f, -0.7f, -0.3f)]
	public void LayersMoveApartWhileScrolling(float scroll, float front, float frontScale, float mid, float back) {
		Play play = Play.WorldSelect().Do("wait 0.1");
		Strip().Value = scroll;
		// One frame lets the layers follow the new scroll value; a value of 0.05 gives half the
		// offsets and half the growth that 1 gives.
		play.Do("wait 0.02");
		Transform world = GameObject.Find("WorldSelectScreen/Content/World1").transform;
		Assert.Equal(front, world.Find("frontLayer").localPosition.x, 3);
		Assert.Equal(frontScale, world.Find("frontLayer").localScale.x, 3);
		Assert.Equal(mid, world.Find("midLayer").localPosition.x, 3);
		Assert.Equal(back, world.Find("backLayer").localPosition.x, 3);
	}
}

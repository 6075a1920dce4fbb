/*
 * Checks the store screen: items built from config, buying with coins or gems up to the maximum
 * level, dimmed rows that cannot be afforded, rows locked until a level is completed, the sliding
 * tabs, leaving the screen and tapping the sign. Row finds a StoreItem by itemName under
 * StoreScreen, Buy clicks its button and waits a frame, and Price reads the shown price. Balances
 * and item levels are set on GlobalSettings and StoreManager before the wait, so the store builds
 * with them.
 */
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class StoreTests {
	/// <summary>
	/// Path prefix for objects under the store manager.
	/// </summary>
	const string Store = "StoreScreen/StoreManager/";

	static StoreItem Row(string itemName) {
		return System.Array.Find(GameObject.Find("StoreScreen").GetComponentsInChildren<StoreItem>(), item => item.itemName == itemName);
	}

	static void Buy(Play play, string itemName) {
		Row(itemName).buyButton.Click();
		play.Do("wait 0.02");
	}

	static string Price(string itemName) {
		return Row(itemName).itemPrice.FrontText.text;
	}

	[Fact]
	public void StoreIsBuiltFromTheConfigAndSellsForCoins() {
		Play play = Play.Store().Do("wait 0.1");
		Assert.True(play.Logged("itemTitle/front: Sharper Swords"));
		Assert.True(play.Logged("itemTitle/front: Triple Throw"));
		Assert.Equal("500", Price("knightHitDamage"));
		Assert.True(play.Logged("[sound] neon_short volume 1 pitch 1 after 3s"));

		// Clicking the coin balance is expected to set it to 10000.
		play.Do("click " + Store + "CoinBalance");
		Assert.Equal(10000, GlobalSettings.CoinBalance);
		Buy(play, "knightHitDamage");
		Assert.Equal(9500, GlobalSettings.CoinBalance);
		Assert.Equal(1, StoreManager.GetItemLevel("knightHitDamage"));
		// The price rises from 500 to 1,500, shown with a thousands separator, and only the first
		// progress square is lit.
		Assert.Equal("1,500", Price("knightHitDamage"));
		Transform squares = Row("knightHitDamage").transform.Find("progressItems");
		Assert.True(squares.Find("square1").renderer.enabled);
		Assert.False(squares.Find("square2").renderer.enabled);
		Assert.Equal(1, play.Count("[sound] purchase"));
	}

	[Fact]
	public void GemLevelsAreBoughtWithGemsUntilMaxed() {
		Play play = Play.Store();
		GlobalSettings.CoinBalance = 10000;
		play.Do("wait 0.1");
		Buy(play, "knightDashSpeed");
		// Without gems, buying a gem item only pulses the gem balance.
		Assert.True(HOTween.IsTweening(StoreManager.instance.gemBalance.transform));
		Assert.Equal(0, StoreManager.GetItemLevel("knightDashSpeed"));

		GlobalSettings.GemBalance = 15;
		// 15 gems pay for two levels, after which the item is Maxed; a further buy takes neither
		// gems nor coins.
		Buy(play, "knightDashSpeed");
		Buy(play, "knightDashSpeed");
		Assert.Equal(0, GlobalSettings.GemBalance);
		Assert.Equal(2, StoreManager.GetItemLevel("knightDashSpeed"));
		Assert.Equal("Maxed", Price("knightDashSpeed"));
		GlobalSettings.GemBalance = 50;
		Buy(play, "knightDashSpeed");
		Assert.Equal(50, GlobalSettings.GemBalance);
		Assert.Equal(10000, GlobalSettings.CoinBalance);
		// Only the two gem purchases played the purchase sound.
		Assert.Equal(2, play.Count("[sound] purchase"));
	}

	[Fact]
	public void UnaffordableRowIsDimmedAndOnlyPulsesTheBalance() {
		Play play = Play.Store().Do("wait 0.1");
		StoreItem row = Row("knightHitDamage");
		// With no coins the button is at alpha 0.5 and the price's back text is hidden.
		Assert.Equal(0.5f, row.buyButton.GetComponent<tk2dSprite>().color.a);
		Assert.False(row.itemPrice.BackText.gameObject.activeSelf);
		Buy(play, "knightHitDamage");
		// Buying then only pulses the coin balance.
		Assert.True(HOTween.IsTweening(StoreManager.instance.coinBalance.transform));
		Assert.Equal(0, StoreManager.GetItemLevel("knightHitDamage"));
		Assert.Equal(0, GlobalSettings.CoinBalance);
	}

	[Fact]
	public void LockedRowOpensOnceItsLevelIsCompleted() {
		Play play = Play.Store();
		GlobalSettings.CoinBalance = 10000;
		play.Do("wait 0.1");
		Assert.Equal("LOCKED", Price("machineGunPowerup"));
		Assert.True(play.Logged("itemDesc/front: Unlocks on level 5"));
		// Buying a locked row does nothing.
		Buy(play, "machineGunPowerup");
		Assert.Equal(0, StoreManager.GetItemLevel("machineGunPowerup"));

		GlobalSettings.maxLevelCompleted = 5;
		// Once level 5 is completed and UpdateStore runs, the row shows 3,000 and can be bought.
		StoreManager.instance.UpdateStore();
		play.Do("wait 0.02");
		Assert.Equal("3,000", Price("machineGunPowerup"));
		Buy(play, "machineGunPowerup");
		Assert.Equal(1, StoreManager.GetItemLevel("machineGunPowerup"));
		Assert.Equal(7000, GlobalSettings.CoinBalance);
	}

	[Fact]
	public void TabSlidesThePanelsAndLightsOnlyItself() {
		Play play = Play.Store().Do("wait 0.5", "click " + Store + "powerupsTab", "wait 0.5");
		// The powerups tab slides the panels to x -14, and only that tab's "on" sprite is opaque.
		Assert.Equal(-14, GameObject.Find(Store + "CategoryPanels").transform.localPosition.x, 3);
		foreach (string tab in new string[] { "powerups", "upgrades" }) {
			Assert.Equal(tab == "powerups" ? 1 : 0, GameObject.Find(Store + tab + "Tab/on").GetComponent<tk2dSprite>().color.a, 3);
		}
		play.Do("click " + Store + "powerupsTab", "wait 0.5");
		// Clicking the open tab again plays no second swish.
		Assert.Equal(1, play.Count("[sound] menu_swish"));
	}

	[Fact]
	public void PlayHidesTheStoreAndLevelSelectLeavesIt() {
		Play play = Play.Store().Do("wait 0.5", "click StoreScreen/PlayButton", "wait 0.5");
		// Play moves the store up to y 23.
		Assert.Equal(23, GameObject.Find("StoreScreen").transform.position.y, 3);
		Assert.True(play.Logged("[sound] button_click"));
		play.Do("click StoreScreen/LevelSelectButton");
		Assert.True(play.Logged("[scene] load levelselect"));
	}

	[Fact]
	public void SignTapFlickersTheSignAndKeepsTheSave() {
		Play play = Play.Store();
		GlobalSettings.CoinBalance = 5000;
		StoreManager.SetItemLevel("knightHitDamage", 1);
		play.Do("wait 0.1", "click " + Store + "Title/store_title");
		// The tap replays neon_short, two in all with the opening flicker, and leaves the coin
		// balance and item levels as they were.
		Assert.Equal(2, play.Count("[sound] neon_short"));
		Assert.Equal(5000, GlobalSettings.CoinBalance);
		Assert.Equal("1,500", Price("knightHitDamage"));
	}
}

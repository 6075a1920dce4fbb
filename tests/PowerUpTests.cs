/*
 * Checks power-ups: a thrown knight collecting coins, each pick-up taking effect at its bought
 * level, and a freeze holding enemies and their loader. Quiet and Place come from KnightTests.
 * Collect places a pick-up, hits it with ShotController as the hitter, then checks that it is gone
 * and that its text was shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static KnightTests;

public class PowerUpTests {
	[Fact]
	public void KnightCollectsCoins() {
		Play play = Quiet("score_01");
		GameObject coins = Place("Powerups/CoinsPowerup", 3, 8);
		// Pressing and releasing at (3, 8) throws a knight into the coins; at the base level they
		// give 50. The pick-up is destroyed, which Unity's == null reports.
		play.Do("wait 1.2", "down 3 8", "up 3 8", "wait 1.5");
		Assert.Equal(50, GlobalSettings.CoinBalance);
		Assert.True(play.Logged("[text] InGameText(Clone)/front: +50 Coins"));
		Assert.True(coins == null);
	}

	static void Collect(Play play, string prefab, string text) {
		GameObject pickUp = Place("Powerups/" + prefab, 5, 10);
		pickUp.GetComponent<PowerUp>().TakeDamage(1, GameObject.Find("ShotController"));
		play.Do("wait 0.1");
		Assert.True(pickUp == null);
		Assert.True(play.Logged("[text] InGameText(Clone)/front: " + text));
	}

	// Each pick-up reads its amount at the bought upgrade level.
	[Fact]
	public void EachPickUpTakesEffect() {
		Play play = Quiet("score_01").Do("wait 1.2");
		// Coins at level 2 give 200, and extra shots at level 1 give 5, broadcast once as
		// EXTRA_SHOTS_COLLECTED.
		StoreManager.SetItemLevel("coinsPowerup", 2);
		StoreManager.SetItemLevel("extraShotsPowerup", 1);
		List<int> shots = new List<int>();
		Messenger<int>.AddListener("EXTRA_SHOTS_COLLECTED", shots.Add);

		Collect(play, "CoinsPowerup", "+200 Coins");
		Assert.Equal(200, GlobalSettings.CoinBalance);
		Collect(play, "ExtraShotsPowerup", "+5 Shots");
		Assert.Equal(new List<int> { 5 }, shots);

		Collect(play, "MultiShotPowerup", "MULTI SHOTS!");
		// After multishot, one throw is expected to put out three knights.
		play.Do("down 9 2", "up 9 2", "wait 0.35");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Knight").Length);

		Collect(play, "MachineGunPowerup", "CANNONBALL FRENZY!");
		Assert.True(GameObject.Find("ShotController").GetComponent<ShotController>().machineGunActive);
		// Each of the four pick-ups plays the powerup sound once.
		Assert.Equal(4, play.Count("[sound] powerup"));
	}

	[Fact]
	public void FreezeHoldsEnemiesAndTheirLoaderForItsDuration() {
		Play play = Play.Level("score_01").Do("wait 0.1");
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));

		// The freeze is hit with the enemy as the hitter. For 2.8 s the enemy stays put and no new
		// enemy spawns.
		Place("Powerups/FreezePowerup", 5, 10).GetComponent<PowerUp>().TakeDamage(1, enemy);
		play.Do("wait 0.1");
		Vector3 at = enemy.transform.position;
		play.Do("wait 2.7");
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal(at, enemy.transform.position);
		Assert.True(play.Logged("[text] InGameText(Clone)/front: FREEZE!"));

		play.Do("wait 2.5");
		// By 5.3 s the loader has resumed to five enemies and the enemy has moved more than 1 up.
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.True(enemy.transform.position.y > at.y + 1);
	}
}

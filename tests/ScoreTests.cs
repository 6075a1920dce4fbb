/*
 * Checks scoring from knight hits: the combo label and its growing amounts, the airtime bonus for
 * hits far apart, side-knight and machine-gun hits, and the max-combo bonus that only a maze pays.
 * Knight places a kinematic knight at y 14 as a hitter that does not fall. Enemy places a grunt
 * with 1000 health, so hits never kill it.
 */
using UnityEngine;
using Xunit;
using static KnightTests;

public class ScoreTests {
	static GameObject Knight() {
		GameObject knight = Place("Actors/Knight", 0, 14);
		knight.rigidbody2D.isKinematic = true;
		return knight;
	}

	static HittableEnemy Enemy(float x) {
		HittableEnemy enemy = Place("Enemies/Grunt", x, 8).GetComponent<HittableEnemy>();
		enemy.health = 1000;
		return enemy;
	}

	static int Score() {
		return LevelManager.current.scoreManager.score;
	}

	[Fact]
	public void KnightHitScoresAndShowsTheComboLabel() {
		Play play = Quiet("score_01");
		Enemy(3);
		play.Do("wait 1.2", "down 3 8", "up 3 8", "wait 1.5");
		Assert.Equal(10, Score());
		Assert.True(play.Logged("[text] ScoreLabel(Clone)/front: 10"));
		Assert.True(play.Logged("[sound] impact_pinball1"));
	}

	[Fact]
	public void MultiplierGrowsOnOneLabelUntilTheComboTimesOutOrTheNextThrow() {
		Play play = Quiet("score_01").Do("wait 1.2");
		HittableEnemy enemy = Enemy(-2);
		GameObject knight = Knight();
		// These are running totals on a single label; the hits add 10, 10, 20, 40 and 60.
		foreach (string total in new[] { "10", "20", "40", "80", "140" }) {
			enemy.TakeDamage(1, knight);
			play.Do("wait 0.1");
			Assert.True(play.Logged("[text] ScoreLabel(Clone)/front: " + total));
		}
		Assert.Equal(140, Score());
		Assert.Single(All("ScoreLabel(Clone)"));

		// After 1.7 s without a hit the combo ends and its label goes; three new hits add 10, 10
		// and 20, giving 180.
		play.Do("wait 1.7");
		Assert.Empty(All("ScoreLabel(Clone)"));
		for (int i = 0; i < 3; i++) enemy.TakeDamage(1, knight);
		Assert.Equal(180, Score());

		// A new throw starts a fresh combo, so the next hit adds only 10 and makes a second label.
		play.Do("down 9 2", "up 9 2", "wait 0.4");
		enemy.TakeDamage(1, knight);
		Assert.Equal(190, Score());
		Assert.Equal(2, All("ScoreLabel(Clone)").Count);
	}

	[Fact]
	public void HitMoreThanTenApartInAComboIsAirtime() {
		Play play = Quiet("score_01").Do("wait 1.2");
		HittableEnemy left = Enemy(-6), right = Enemy(6);
		GameObject knight = Knight();
		left.TakeDamage(1, knight);
		right.TakeDamage(1, knight);
		Assert.Equal(20, Score());
		// The enemies are 12 apart; after two 10-point hits, the hit back across adds 1020 and
		// shows Airtime! once.
		left.TakeDamage(1, knight);
		play.Do("wait 0.1");
		Assert.Equal(1040, Score());
		Assert.Equal(1, play.Count("[text] InGameText(Clone)/front: Airtime!"));
	}

	// Side knights never score; under the machine gun a hit scores its base amount without a label.
	[Fact]
	public void SideKnightAndMachineGunHits() {
		Play play = Quiet("score_01").Do("wait 1.2");
		HittableEnemy enemy = Enemy(-2);
		GameObject side = Knight();
		side.GetComponent<Knight>().isMultiShotKnight = true;
		// A hit from a multi-shot knight adds nothing.
		enemy.TakeDamage(1, side);
		Assert.Equal(0, Score());

		Messenger.Broadcast("MACHINE_GUN_COLLECTED");
		GameObject knight = Knight();
		// Under the machine gun, four hits add 10 each and show no label.
		for (int i = 0; i < 4; i++) enemy.TakeDamage(1, knight);
		Assert.Equal(40, Score());
		Assert.Empty(All("ScoreLabel(Clone)"));
	}

	[Theory]
	[InlineData("maze_01", 7, true, true)]
	[InlineData("maze_01", 9, false, false)]
	[InlineData("score_01", 9, true, false)]
	public void MaxComboPaysTheBonusAndFireballsInAMaze(string levelName, int hits, bool alternate, bool bonus) {
		Play play = Quiet(levelName).Do("wait 1.2");
		bool[] reached = { false };
		Messenger.AddListener("MAX_COMBO_REACHED", () => reached[0] = true);
		HittableEnemy[] enemies = { Enemy(-2), Enemy(2) };
		GameObject knight = Knight();
		int before = 0;
		for (int i = 0; i < hits; i++) {
			// before holds the score just ahead of the last hit, so Score() - before is that hit's
			// gain. The bonus comes only from seven alternating hits in maze_01; nine hits on one
			// enemy there, or alternating hits in score_01, pay nothing.
			before = Score();
			enemies[alternate ? i % 2 : 0].TakeDamage(1, knight);
		}
		play.Do("wait 0.1");
		Assert.Equal(bonus, reached[0]);
		Assert.Equal(bonus, Score() - before > 500);
		Assert.Equal(bonus ? 6 : 0, All("ComboProjectile(Clone)").Count);
		Assert.Equal(bonus, play.Logged("[text] InGameText(Clone)/front: +500"));
		Assert.Equal(bonus, play.Logged("FIREBALLS\nFIESTA!"));
	}
}

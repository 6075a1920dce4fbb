/*
 * Runs whole levels through the Play harness and checks how each level type ends. A score level
 * ends only by its timer and is judged on its score, while killing every enemy leaves it running.
 * A survival level is lost once escaped enemies use up its lives, and it is won when a wave has no
 * enemy left. The tests read log lines counted by Play, so a level that ended twice would show a
 * second "[level]" line.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
	static GameObject[] Enemies() {
		return GameObject.FindGameObjectsWithTag("Enemy");
	}

	static void Escape(GameObject enemy) {
		// Keeps x and moves the enemy up to y 17; the survival tests expect this to count as an
		// escape within 0.1 s.
		enemy.transform.position = new Vector3(enemy.transform.position.x, 17, 0);
	}

	static void Kill(GameObject enemy) {
		// 100 damage is expected to kill any enemy these levels spawn, and the enemy itself is
		// passed as the hitter.
		enemy.GetComponent<HittableEnemy>().TakeDamage(100, enemy);
	}

	[Theory]
	[InlineData(300, "won")]
	[InlineData(299, "lost")]
	public void ScoreLevelCountsDownAndEndsByItsTimer(int score, string result) {
		Play play = Play.Level("score_01").Do("wait 2");
		Assert.True(play.Logged("[text] HUD/ResourceCount: 44"));
		// The score is set directly and 40 s are cut from the timer, so the level ends within the
		// next few seconds; 300 wins and 299 loses.
		LevelManager.current.scoreManager.score = score;
		LevelManager.current.GetComponent<ScoreBasedLevel>().AddTime(-40);
		play.Do("wait 2");
		// Two seconds later the level has not ended yet, and by two more it has ended exactly
		// once, with the 5-second warning shown once.
		Assert.False(play.Logged("[level]"));
		play.Do("wait 2");
		Assert.Equal(1, play.Count("[level] score_01 " + result));
		Assert.Equal(1, play.Count("[level]"));
		Assert.Equal(1, play.Count("front: 5 seconds left"));
	}

	[Fact]
	public void ScoreLevelIsNotEndedByKillingEveryEnemy() {
		Play play = Play.Level("score_01").Do("wait 3");
		Assert.Equal(5, Enemies().Length);
		foreach (GameObject enemy in Enemies()) Kill(enemy);
		play.Do("wait 0.1");
		Assert.False(play.Logged("[level]"));
		Assert.Equal(LevelState.Running, LevelManager.State);
	}

	[Fact]
	public void EscapingEnemiesCostLivesUntilTheLevelIsLost() {
		Play play = Play.Level("survival_01").Do("wait 1");
		GameObject[] enemies = Enemies();
		// Each escape lowers the HUD life count by one (2, 1, 0) and plays lose_life1, 2, 3 in
		// turn; the third escape loses the level.
		for (int i = 0; i < 3; i++) {
			Escape(enemies[i]);
			play.Do("wait 0.1");
			Assert.True(play.Logged("[text] HUD/ResourceCount: " + (2 - i)));
			Assert.True(play.Logged("[sound] lose_life" + (i + 1)));
		}
		Assert.Equal(1, play.Count("front: one life left"));
		Assert.Equal(1, play.Count("[level] survival_01 lost"));
		Assert.Equal(LevelState.Lost, LevelManager.State);
		Assert.Equal(1, LevelStats.consecutiveLoses);

		// The level ends once: a further escape or a completed wave no longer counts.
		Escape(enemies[3]);
		play.Do("wait 0.1");
		Messenger.Broadcast("WAVE_COMPLETED");
		Assert.Equal(1, play.Count("[level]"));
		Assert.Equal(0, LevelStats.consecutiveWins);
		// A lost level adds no win and records no completed level.
		Assert.Equal(0, GlobalSettings.maxLevelCompleted);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WaveIsCompletedWhenNoEnemyIsLeft(bool lastEscapes) {
		// Both loaders of survival_01 have spawned all ten enemies by then.
		Play play = Play.Level("survival_01").Do("wait 13");
		GameObject[] enemies = Enemies();
		Assert.Equal(10, enemies.Length);
		// Enemies 1 to 9 are killed first so exactly one stays; the level must still run until
		// that last one is killed or escapes.
		for (int i = 1; i < 10; i++) Kill(enemies[i]);
		play.Do("wait 0.1");
		Assert.False(play.Logged("[level]"));
		if (lastEscapes) Escape(enemies[0]);
		else Kill(enemies[0]);
		play.Do("wait 0.1");
		Assert.Equal(1, play.Count("[level] survival_01 won"));
		Assert.Equal(1, LevelStats.consecutiveWins);
		// Winning survival_01 is expected to raise maxLevelCompleted from 0 to 2.
		Assert.Equal(2, GlobalSettings.maxLevelCompleted);
	}
}

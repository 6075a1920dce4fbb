using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DifficultyTests {
	static LevelManager Level(string levelName, float storedDifficulty) {
		Play.Level(levelName).Do("wait 0.1");
		DifficultyManager.personalDifficultyAdjustment = storedDifficulty;
		return LevelManager.current;
	}

	// Threat is checked once a second; two enemies near the top make the second check a threat.
	[Fact]
	public void LosingAThreateningSurvivalLevelLowersTheNextLevelsDifficulty() {
		Play play = Play.Level("survival_01").Do("wait 1.5");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		enemies[3].transform.position = new Vector3(-2, 12, 0);
		enemies[4].transform.position = new Vector3(2, 12, 0);
		play.Do("wait 1");
		LevelStats stats = LevelManager.current.levelStats;
		Assert.Equal(2, stats.enemyHeightRollingAverage.Count);
		Assert.True(stats.enemyHeightRollingAverage[1] > stats.enemyHeightRollingAverage[0]);
		Assert.Equal(0.5f, stats.threatPercentage);
		for (int i = 0; i < 3; i++) enemies[i].transform.position = new Vector3(0, 17, 0);
		play.Do("wait 0.1");
		Assert.Equal(1, play.Count("[level] survival_01 lost"));
		Assert.Equal(-1, DifficultyManager.personalDifficultyAdjustment);

		Scenes.Level("survival_01");
		play.Do("wait 0.1");
		Assert.Equal(-1, DifficultyManager.personalDifficulty);
		Assert.True(play.Logged("factor,0.9,"));
	}

	[Theory]
	[InlineData("survival_01", true, 0, 0, 0, false, 1)]
	[InlineData("survival_01", true, 2, 0, 0, false, 2)]
	[InlineData("survival_01", true, 0, 0, 1, false, 0)]
	[InlineData("survival_01", true, 0, 2, 0, false, 0)]
	[InlineData("survival_01", true, 0, 0, 0, true, 0)]
	[InlineData("score_01", true, 0, 0, 0, false, 0)]
	[InlineData("simon_01", true, 0, 0, 0, false, 0)]
	[InlineData("survival_01", false, 0, 0, 1, true, -1)]
	[InlineData("survival_01", false, 2, 0, 0, true, -2)]
	[InlineData("survival_01", false, 2, 0, 0, true, -0.5f, 0.5f)]
	[InlineData("survival_01", false, 0, 0, 0, false, 0)]
	[InlineData("survival_01", false, 0, 2, 0, true, 0)]
	[InlineData("score_01", false, 0, 0, 0, true, 0)]
	[InlineData("simon_01", false, 0, 0, 0, true, 0)]
	public void LevelEndAdjustsStoredDifficulty(string levelName, bool won, int streak, int maxLevelCompleted, int continues, bool threatened, float expected, float decreaseOverride = 99) {
		LevelManager level = Level(levelName, 0);
		GlobalSettings.maxLevelCompleted = maxLevelCompleted;
		level.levelStats.continuesPurchased = continues;
		level.levelStats.enemyHeightRollingAverage.Add(12);
		if (threatened) level.levelStats.OnThreatened();
		level.properties.personalDifficultyDecreaseOverride = decreaseOverride;
		LevelStats.consecutiveWins = LevelStats.consecutiveLoses = streak;
		Messenger.Broadcast(won ? "WAVE_COMPLETED" : "LEVEL_LOST");
		Assert.Equal(expected, DifficultyManager.personalDifficultyAdjustment);
		Assert.Equal(streak + 1, won ? LevelStats.consecutiveWins : LevelStats.consecutiveLoses);
	}

	// The stored value is clamped to -5..5; velocity and acceleration compound per unit.
	[Theory]
	[InlineData(2, 1.21f, 0.363f, 0.363f, 0.25f, 5.4f, 8)]
	[InlineData(-2, 0.81f, 0.35f, 0.243f, 0.29f, 3.6f, 12)]
	[InlineData(9, 1.61051f, 0.483153f, 0.483153f, 0.25f, 6, 7)]
	[InlineData(-9, 0.59049f, 0.35f, 0.177147f, 0.3f, 2.5f, 13)]
	public void FactorsFollowPersonalDifficulty(float stored, float velocity, float slow, float slowUnfloored, float critical, float roaming, float circling) {
		Level("survival_01", stored);
		Assert.Equal(velocity, DifficultyManager.FactorUpwardsVelocity(1), 4);
		Assert.Equal(velocity, DifficultyManager.FactorAcceleration(1), 4);
		Assert.Equal(slow, DifficultyManager.FactorUpwardsVelocity(0.3f), 4);
		Assert.Equal(slowUnfloored, DifficultyManager.FactorUpwardsVelocity(0.3f, false), 4);
		Assert.Equal(critical, DifficultyManager.FactorCriticalChance(0.25f), 4);
		Assert.Equal(roaming, DifficultyManager.FactorRoamingMaxVelocity(4.5f), 4);
		Assert.Equal(circling, DifficultyManager.FactorCirclingEnemyDuration(10), 4);
	}

	[Fact]
	public void HealthBasedDifficultyChangesEnemyHealthAndSoftensSpeed() {
		LevelManager level = Level("survival_01", 3);
		Assert.Equal(10, DifficultyManager.FactorEnemyHealth(10));
		level.properties.supportsHealthBasedPD = true;
		Assert.Equal(16, DifficultyManager.FactorEnemyHealth(10));
		Assert.Equal(1.157625f, DifficultyManager.FactorUpwardsVelocity(1), 4);
		Assert.Equal(1.157625f, DifficultyManager.FactorAcceleration(1), 4);
		Assert.Equal(0, DifficultyManager.FactorAcceleration(-1));
		DifficultyManager.personalDifficultyAdjustment = -3;
		Assert.Equal(8, DifficultyManager.FactorEnemyHealth(10));

		// With constant sword damage, enemies may lose 15 health, never below 5.
		DifficultyManager.personalDifficultyAdjustment = -5;
		GlobalSettings.constantSwordDamage = true;
		try {
			HashSet<float> healths = new HashSet<float>();
			for (int i = 0; i < 30; i++) healths.Add(DifficultyManager.FactorEnemyHealth(30));
			Assert.Equal(new HashSet<float> { 15, 30 }, healths);
			Assert.Equal(5, DifficultyManager.FactorEnemyHealth(2));
		} finally {
			GlobalSettings.constantSwordDamage = false;
		}
	}

	// Ignored below the minimum level or when suppressed; circling changes only in survival.
	[Theory]
	[InlineData("score_01", false, 0, 1)]
	[InlineData("survival_01", true, 0, 1)]
	[InlineData("maze_01", false, 3, 1.331f)]
	public void EffectiveDifficultyDependsOnTheLevel(string levelName, bool suppressed, float difficulty, float velocity) {
		Level(levelName, 3).properties.supressPersonalDifficulty = suppressed;
		Assert.Equal(difficulty, DifficultyManager.personalDifficulty);
		Assert.Equal(velocity, DifficultyManager.FactorUpwardsVelocity(1), 4);
		Assert.Equal(10, DifficultyManager.FactorCirclingEnemyDuration(10));
	}
}

/*
 * Checks the enemy loaders that fill each level. A row is spread evenly over an x range, and every
 * loader in the level files is read and written as JSON. The tests also cover a procedural
 * schedule whose gaps shrink over time, spawners that stop when killed and keep their pace after a
 * freeze, a loader that replaces killed enemies, and a sine-wave column. Enemies filters tagged
 * enemies by tk2dSprite name, and Loader finds a loader component by its type name under
 * LevelManager/Level. Read builds a loader of a named type and fills it from JSON; the round-trip
 * test uses it twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;
using static KnightTests;

public class LoaderTests {
	static List<GameObject> Enemies(string sprite) {
		return GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<tk2dSprite>().spriteName == sprite).ToList();
	}

	static EnemyLoader Loader(string type) {
		return GameObject.Find("LevelManager/Level/" + type).GetComponent<EnemyLoader>();
	}

	[Fact]
	public void RowSpawnsAtItsTimeAcrossItsRange() {
		// The grunt row must not exist at 5.9 s and must be there by 6.7 s.
		Play play = Play.Level("survival_02").Do("wait 5.9");
		Assert.Empty(Enemies("grunt"));
		play.Do("wait 0.8");
		List<GameObject> row = Enemies("grunt").OrderBy(e => e.transform.position.x).ToList();
		Assert.Equal(4, row.Count);
		for (int i = 0; i < 4; i++) {
			// Four enemies across -7..7 lie 14/3 apart: -7, -2.33, 2.33 and 7. Stop heights run
			// from 7 down to 4, left to right.
			Assert.Equal(-7 + i * 14 / 3f, row[i].transform.position.x, 0.01f);
			Assert.True(row[i].transform.position.y > -2 && row[i].transform.localScale.x > 0);
			Assert.Equal(7 - i, row[i].GetComponent<HittableEnemy>().incomingStopHeight);
		}

		// A row of one is expected at minPosX with stop height maxPosY.
		RowFormationLoader single = new GameObject().AddComponent<RowFormationLoader>();
		single.count = 1;
		single.minPosX = -7;
		single.maxPosX = 7;
		single.maxPosY = 7;
		single.InitEnemies();
		Assert.Equal(-7, single.enemies[0].transform.position.x);
		Assert.Equal(7, single.enemies[0].incomingStopHeight);
	}

	// Every field read from a level file is written back, and what is written reads back the same.
	[Theory]
	[InlineData("score_01", 0)]
	[InlineData("survival_01", 0)]
	[InlineData("survival_01", 1)]
	[InlineData("survival_02", 0)]
	[InlineData("survival_03", 0)]
	public void LoaderJsonRoundTrips(string levelName, int index) {
		Play.Level(levelName);
		// The raw file text is parsed separately, so the comparison is against what the file says
		// and not against what the loader made of it.
		string file = ((TextAsset)Resources.Load("Levels/" + levelName)).text;
		JsonElement original = JsonDocument.Parse(file).RootElement.GetProperty("loaders")[index];
		string type = original.GetProperty("type").GetString();

		// The first write must contain every original field, and reading that write and writing
		// again must give identical text.
		string written = Read(type, original.GetRawText()).ToJson().ToString();
		Contains(original, JsonDocument.Parse(written).RootElement);
		Assert.Equal(written, Read(type, written).ToJson().ToString());
	}

	static EnemyLoader Read(string type, string json) {
		// The type is looked up by name in the assembly that declares EnemyLoader, so the JSON
		// "type" must be a class name there; GetType gives null for any other name.
		EnemyLoader loader = (EnemyLoader)new GameObject(type).AddComponent(typeof(EnemyLoader).Assembly.GetType(type));
		loader.FromJson(JSONObject.Parse(json));
		return loader;
	}

	/// <summary>
	/// Objects match property by property, and extra properties in actual are allowed. Arrays must
	/// have equal length. Numbers compare as doubles, so 1 and 1.0 match, and all other leaves
	/// compare by raw text.
	/// </summary>
	static void Contains(JsonElement expected, JsonElement actual) {
		if (expected.ValueKind == JsonValueKind.Object) {
			foreach (JsonProperty property in expected.EnumerateObject()) Contains(property.Value, actual.GetProperty(property.Name));
		} else if (expected.ValueKind == JsonValueKind.Array) {
			Assert.Equal(expected.GetArrayLength(), actual.GetArrayLength());
			for (int i = 0; i < expected.GetArrayLength(); i++) Contains(expected[i], actual[i]);
		} else {
			Func<JsonElement, object> value = e => e.ValueKind == JsonValueKind.Number ? e.GetDouble() : e.GetRawText();
			Assert.Equal(value(expected), value(actual));
		}
	}

	[Fact]
	public void ProceduralScheduleEasesFromStartToEndIntervals() {
		Play.Level("survival_03");
		List<EnemyDef> defs = Loader("ProceduralEnemyLoader").enemies;
		Assert.InRange(defs[0].spawnTime, 3.5f, 4.5f);
		for (int i = 1; i < defs.Count; i++) {
			float gap = defs[i].spawnTime - defs[i - 1].spawnTime;
			// Progress runs from 0 at t = 1 to 1 at t = 40, so each gap moves from 2.5..3.5 s to
			// 1..2 s. For example, a spawn at 20.5 has progress 0.5 and the next gap must be
			// 1.75..2.75.
			float progress = (defs[i - 1].spawnTime - 1) / 39;
			Assert.InRange(gap, 2.5f - 1.5f * progress - 0.001f, 3.5f - 1.5f * progress + 0.001f);
			Assert.InRange(defs[i].transform.position.x, -8, 8);
			// Health follows the type index: 2, 4 and 1.
			Assert.Equal(new[] { 2, 4, 1 }[(int)defs[i].type], defs[i].health);
			Assert.True(defs[i].flyingUp);
		}
		// The schedule stops with the first spawn at or after 40.
		Assert.True(defs[defs.Count - 2].spawnTime < 40);
		Assert.True(defs[defs.Count - 1].spawnTime >= 40);
	}

	[Fact]
	public void ProceduralLoaderRefusesZeroIntervalsAndDefaultsItsRange() {
		Play play = Play.Level("survival_03");
		ProceduralEnemyLoader loader = (ProceduralEnemyLoader)Read("ProceduralEnemyLoader",
			"{\"type\":\"ProceduralEnemyLoader\",\"enemyTypes\":[\"Grunt\"],\"templates\":{\"Grunt\":{}}}");
		// Without these fields the loader defaults to endTime 20 and x range -8..8.
		Assert.Equal(new float[] { 20, -8, 8 }, new float[] { loader.endTime, loader.minPosX, loader.maxPosX });
		loader.InitEnemies();
		// With every interval zero the loader logs an error and builds no enemies.
		Assert.Empty(loader.enemies);
		Assert.True(play.Logged("ERROR: Set min/max spawn intervals"));

		loader.startMinSpawnInterval = loader.startMaxSpawnInterval = loader.endMinSpawnInterval = loader.endMaxSpawnInterval = 5;
		loader.InitEnemies();
		// Intervals of 5 up to endTime 20 give spawns at 5, 10, 15 and 20, so a spawn at the end
		// time is kept. A template without health gives 1.
		Assert.Equal(new float[] { 5, 10, 15, 20 }, loader.enemies.Select(d => d.spawnTime));
		Assert.All(loader.enemies, d => Assert.Equal(1, d.health));
	}

	[Fact]
	public void KilledSpawnerStopsSpawning() {
		Play play = Play.Level("survival_02");
		int[] added = { 0 };
		Messenger.AddListener("ENEMY_ADDED", () => added[0]++);
		play.Do("wait 6.1");
		Assert.Equal(1, added[0]);
		GameObject spawner = GameObject.Find("1");
		// The spawner named "1" is scaled 2 in y, sits at (0, 11) and has put out one roaming
		// minion.
		Assert.Equal(2, spawner.transform.localScale.y);
		Assert.Equal(new Vector2(0, 11), (Vector2)spawner.transform.position);
		List<GameObject> minions = Enemies("shooter").FindAll(e => e != spawner);
		Assert.Single(minions);
		Assert.True(minions[0].GetComponent<Roaming>().enabled);

		// Once the spawner is dead, six more seconds add no enemy.
		spawner.GetComponent<HittableEnemy>().TakeDamage(100, minions[0]);
		play.Do("wait 6");
		Assert.Equal(1, added[0]);
	}

	// A freeze holds the spawner back, so no burst of minions follows it.
	[Fact]
	public void SpawnerKeepsItsPaceAfterAFreeze() {
		Play play = Play.Level("survival_02").Do("wait 6.1");
		List<float> added = new List<float>();
		Messenger.AddListener("ENEMY_ADDED", () => added.Add(Time.time));
		// Eight freezes 2.5 s apart hold the spawner for about 20 s; afterwards every two
		// additions must still be at least 4 s apart.
		for (int i = 0; i < 8; i++) {
			Messenger.Broadcast("FREEZE_STARTED");
			play.Do("wait 2.5");
		}
		play.Do("wait 12");
		Assert.NotEmpty(added);
		for (int i = 1; i < added.Count; i++) Assert.True(added[i] - added[i - 1] >= 4);
	}

	[Fact]
	public void ScoreLoaderReplacesEachKilledEnemyWithTemplateHealth() {
		Play play = Play.Level("maze_01").Do("wait 2.5");
		List<GameObject> enemies = GameObject.FindGameObjectsWithTag("Enemy").ToList();
		Assert.Equal(6, enemies.Count);
		foreach (GameObject enemy in enemies) {
			HittableEnemy hittable = enemy.GetComponent<HittableEnemy>();
			// Grunts carry the template health 3 and the others carry 2, and each x is a whole
			// number.
			Assert.Equal(hittable.GetComponent<tk2dSprite>().spriteName == "grunt" ? 3 : 2, hittable.health);
			Assert.Equal(Math.Round(enemy.transform.position.x), enemy.transform.position.x);
		}
		// Ten damage kills two enemies; four remain at 3.4 s, and both are replaced by 4.6 s.
		enemies[0].GetComponent<HittableEnemy>().TakeDamage(10, enemies[1]);
		enemies[1].GetComponent<HittableEnemy>().TakeDamage(10, enemies[2]);
		play.Do("wait 0.9");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
		play.Do("wait 1.2");
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);
	}

	[Fact]
	public void SineWaveStacksItsColumnAlongPhasedSines() {
		Play.Level("survival_01").host.Wait(2 * Host.Frame);
		List<GameObject> column = Enemies("grunt").OrderByDescending(e => e.transform.position.y).ToList();
		Assert.Equal(5, column.Count);
		for (int i = 0; i < 5; i++) {
			FlyingSideways sideways = column[i].GetComponent<FlyingSideways>();
			Assert.Equal(5, sideways.maxDistance);
			// The phase starts at 1 for the top enemy and drops by 0.5 per place down (1, 0.5, 0
			// …), plus 1.2 times one frame. x is 5·sin(phase), and places are 2.2 apart in y.
			Assert.Equal(1 - 0.5f * i + 1.2f * Host.Frame, sideways.progress, 0.001f);
			Assert.Equal(5 * Mathf.Sin(sideways.progress), column[i].transform.position.x, 0.01f);
			if (i > 0) Assert.Equal(2.2f, column[i - 1].transform.position.y - column[i].transform.position.y, 0.01f);
		}
	}
}

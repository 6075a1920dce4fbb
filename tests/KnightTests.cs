using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using Xunit;

public class KnightTests {
	// Loaders off: only placed objects are in the way.
	public static Play Quiet(string levelName) {
		Play play = Play.Level(levelName);
		foreach (EnemyLoader loader in GameObject.Find("LevelManager/Level").GetComponentsInChildren<EnemyLoader>()) loader.enabled = false;
		return play;
	}

	public static List<GameObject> All(string name) {
		List<GameObject> found = new List<GameObject>();
		GameObject go;
		while ((go = GameObject.Find(name)) != null) {
			go.name = "\u0001";
			found.Add(go);
		}
		foreach (GameObject each in found) each.name = name;
		return found;
	}

	public static GameObject Place(string prefab, float x, float y) {
		GameObject placed = (GameObject)Object.Instantiate(Resources.Load(prefab));
		placed.transform.position = new Vector3(x, y, 0);
		return placed;
	}

	public static List<GameObject> Heard(string message) {
		List<GameObject> heard = new List<GameObject>();
		Messenger<GameObject>.AddListener(message, heard.Add);
		return heard;
	}

	[Fact]
	public void ReleasedKnightFliesOnTheTrajectoryShownWhileHeld() {
		Play play = Quiet("score_01").Do("wait 1.2", "down 3 8");
		LineRenderer line = GameObject.Find("ShotController").GetComponent<LineRenderer>();
		Assert.True(line.enabled);
		List<Vector3> path = new List<Vector3>();
		for (int i = 0; i < line.vertexCount; i++) path.Add(line.GetPosition(i));
		Assert.Equal(new Vector3(0, 1.5f, 1), path[0]);
		Assert.Contains(path, p => (new Vector2(p.x, p.y) - new Vector2(3, 8)).magnitude < 0.2f);

		play.Do("up 3 8");
		Assert.False(line.enabled);
		play.Do("wait 0.35");
		GameObject knight = GameObject.FindGameObjectWithTag("Knight");
		for (int frame = 0; frame < 60; frame++) {
			play.host.Wait(Host.Frame);
			Vector3 at = knight.transform.position;
			Assert.Contains(path, p => (new Vector2(p.x - at.x, p.y - at.y)).magnitude < 0.1f);
		}
	}

	[Fact]
	public void NoThrowWhileAKnightFliesThenTheKingReloads() {
		Play play = Quiet("score_01").Do("wait 1.2");
		List<GameObject> thrown = Heard("KNIGHT_THROWN");
		List<GameObject> gone = Heard("KNIGHT_DESTROYED");
		AnimationState king = GameObject.Find("CastleContainer/Castle/King").GetComponent<SkeletonAnimation>().state;

		// A tap while the knight flies dashes it instead.
		play.Do("down 2 14", "up 2 14", "wait 1.5", "down -9 2", "up -9 2", "wait 0.35");
		Assert.Single(thrown);
		Assert.Empty(gone);
		Assert.Equal("throw", king.current);

		play.Do("wait 1");
		Assert.Single(gone);
		Assert.Equal("load", king.current);
		play.Do("down -9 2", "up -9 2", "wait 0.4");
		Assert.Equal(2, thrown.Count);
		Assert.True(thrown[1].rigidbody2D.velocity.x < 0);
	}

	[Fact]
	public void MultiShotAddsTwoSideKnightsForItsAmountOfThrows() {
		Play play = Quiet("score_01").Do("wait 1.2");
		List<GameObject> thrown = Heard("KNIGHT_THROWN");
		Messenger.Broadcast("MULTI_SHOTS_COLLECTED");
		for (int shot = 1; shot <= 3; shot++) {
			play.Do("down 9 2", "up 9 2", "wait 0.35");
			GameObject[] knights = GameObject.FindGameObjectsWithTag("Knight");
			Assert.Equal(shot, thrown.Count);
			Assert.Equal(shot < 3 ? 3 : 1, knights.Length);
			float main = thrown[shot - 1].rigidbody2D.velocity.x;
			IEnumerable<int> sides = knights.Where(k => k.GetComponent<Knight>().isMultiShotKnight).Select(k => Mathf.RoundToInt(k.rigidbody2D.velocity.x - main));
			Assert.Equal(shot < 3 ? new[] { -3, 3 } : new int[0], sides.OrderBy(x => x));
			play.Do("wait 1.5");
		}
	}

	[Fact]
	public void MachineGunFiresCannonballsWhileHeldForItsDuration() {
		Play play = Quiet("score_01").Do("wait 1.2");
		List<GameObject> thrown = Heard("KNIGHT_THROWN");
		Messenger.Broadcast("MACHINE_GUN_COLLECTED");
		List<GameObject> balls = new List<GameObject>();
		LineRenderer line = GameObject.Find("ShotController").GetComponent<LineRenderer>();
		play.Do("down 5 11.5");
		for (int frame = 0; frame < 60; frame++) {
			play.host.Wait(Host.Frame);
			foreach (GameObject ball in All("Cannonball(Clone)")) {
				if (balls.Contains(ball)) continue;
				balls.Add(ball);
				// The force moves it from the next physics step.
				play.host.Wait(Host.Frame);
				frame++;
				Vector2 toward = ball.rigidbody2D.velocity.normalized;
				Assert.Equal(0.447f, toward.x, 0.02f);
				Assert.Equal(0.894f, toward.y, 0.02f);
			}
		}
		play.Do("up 5 11.5", "wait 0.5");
		Assert.InRange(balls.Count, 5, 6);
		Assert.Empty(thrown);
		Assert.False(line.enabled);
		play.Do("wait 3", "down 5 10");
		Assert.True(line.enabled);
	}

	[Fact]
	public void ThrownKnightDamagesWhatItHitsByTheSwordUpgrade() {
		Play play = Quiet("score_01");
		HittableEnemy grunt = Place("Enemies/Grunt", 3, 8).GetComponent<HittableEnemy>();
		List<float> damages = new List<float>();
		Messenger<GameObject, GameObject, float>.AddListener("ENEMY_HIT", (enemy, damager, damage) => {
			Assert.Equal("swing", damager.GetComponent<SkeletonAnimation>().state.current);
			damages.Add(damage);
		});
		play.Do("wait 1.2", "down 3 8", "up 3 8", "wait 1.5");
		Assert.Single(damages);
		Assert.InRange(damages[0], 1, 2);
		Assert.Equal(2 - damages[0], grunt.health, 0.001f);
	}

	[Theory]
	[InlineData(LevelProperties.LevelType.Score, 3, false, false, 4, 6)]
	[InlineData(LevelProperties.LevelType.Procedural, 3, false, false, 1, 2)]
	[InlineData(LevelProperties.LevelType.Score, 1, true, false, 1.5, 2.25)]
	[InlineData(LevelProperties.LevelType.Score, 3, true, true, 15, 15)]
	public void SwordDamage(LevelProperties.LevelType type, int level, bool multiShot, bool constant, float min, float max) {
		Quiet("score_01");
		LevelManager.current.properties.levelType = type;
		StoreManager.SetItemLevel("knightHitDamage", level);
		StoreManager.SetItemLevel("multiShotsPowerup", 1);
		GameObject knight = Place("Actors/Knight", 0, 5);
		knight.GetComponent<Knight>().isMultiShotKnight = multiShot;
		GlobalSettings.constantSwordDamage = constant;
		try {
			HashSet<float> seen = new HashSet<float>();
			for (int i = 0; i < 50; i++) {
				float damage = knight.GetComponent<KnightAutoHit>().GetDamage(null);
				Assert.InRange(damage, min, max);
				seen.Add(damage);
			}
			Assert.Equal(min == max, seen.Count == 1);
		} finally {
			GlobalSettings.constantSwordDamage = false;
		}
	}
}

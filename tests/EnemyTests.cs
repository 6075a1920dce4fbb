using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static KnightTests;

public class EnemyTests {
	static List<string> Heard(params string[] messages) {
		List<string> heard = new List<string>();
		foreach (string message in messages) Messenger<GameObject>.AddListener(message, enemy => heard.Add(message));
		Messenger<GameObject, GameObject, float>.AddListener("ENEMY_HIT", (enemy, damager, damage) => heard.Add("ENEMY_HIT " + damage));
		return heard;
	}

	[Fact]
	public void KnightKillsAnEnemyOnceAndItBreaksIntoDebris() {
		Play play = Quiet("score_01");
		HittableEnemy flyer = Place("Enemies/Flyer", 3, 8).GetComponent<HittableEnemy>();
		List<string> heard = Heard("ENEMY_KILLED");
		play.Do("wait 1.2", "down 3 8", "up 3 8", "wait 1.2");
		Assert.Equal(2, heard.Count);
		Assert.Equal("ENEMY_KILLED", heard[1]);
		Assert.True(flyer == null);
		Assert.Equal(2, All("Debris(Clone)").Count);
		play.Do("wait 4");
		Assert.Empty(All("Debris(Clone)"));
	}

	[Fact]
	public void DeadOrEscapedEnemyTakesNoMoreHits() {
		Play play = Quiet("score_01");
		List<string> heard = Heard("ENEMY_KILLED", "ENEMY_ESCAPED");
		HittableEnemy grunt = Place("Enemies/Grunt", -2, 8).GetComponent<HittableEnemy>();
		GameObject damager = Place("Enemies/Grunt", 0, 3);
		grunt.TakeDamage(1.5f, damager);
		grunt.TakeDamage(1.5f, damager);
		grunt.TakeDamage(1.5f, damager);
		Assert.Equal(new List<string> { "ENEMY_HIT 1.5", "ENEMY_HIT 1.5", "ENEMY_KILLED" }, heard);
		play.Do("wait 0.1");
		List<GameObject> debris = All("Debris(Clone)");
		Assert.Equal(2, debris.Count);
		Assert.All(debris, piece => Assert.True(piece.rigidbody2D.velocity.x < 0));

		HittableEnemy riser = Place("Enemies/Grunt", 0, 15).GetComponent<HittableEnemy>();
		riser.flyingUp = true;
		riser.upSpeed = 3;
		play.Do("wait 0.5");
		Assert.Equal("ENEMY_ESCAPED", heard[3]);
		Assert.True(riser == null);
		riser.TakeDamage(1, damager);
		Assert.Equal(4, heard.Count);
	}

	[Fact]
	public void CannonballDealsItsDamageAndStopsInTheEnemy() {
		Play play = Quiet("score_01");
		HittableEnemy grunt = Place("Enemies/Grunt", 4, 8).GetComponent<HittableEnemy>();
		GameObject ball = Place("Actors/Cannonball", 0, 8);
		ball.GetComponent<Projectile>().velocity = new Vector2(10, 0);
		play.Do("wait 0.5");
		Assert.Equal(0, grunt.health);
		Assert.True(ball.collider2D.isTrigger);
		Assert.True(ball.rigidbody2D.velocity.magnitude < 0.25f);
		Assert.False(ball.GetComponentInChildren<ParticleSystem>().isPlaying);
		play.Do("wait 2");
		Assert.True(ball == null);
	}

	[Fact]
	public void ShooterFiresFannedVolleys() {
		Play play = Quiet("score_01");
		Place("Enemies/Shooter", 0, 8);
		play.Do("wait 4.4");
		Assert.Empty(All("ShotBullet(Clone)"));
		play.Do("wait 1.2");
		List<Vector2> shots = All("ShotBullet(Clone)").Select(bullet => bullet.rigidbody2D.velocity).ToList();
		Assert.All(shots, v => Assert.Equal(4, v.magnitude, 0.01f));
		Assert.Equal(new[] { -140, -140, -90, -90, -40, -40 }, shots.Select(v => Mathf.RoundToInt(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg)).OrderBy(a => a));
		Assert.Equal(6, play.Count("[sound] enemy_shot"));
		play.Do("wait 3.8");
		Assert.Equal(12, play.Count("[sound] enemy_shot"));
	}

	[Fact]
	public void FanReverseOfTwoShootsOutThenBack() {
		Play play = Quiet("score_01");
		Shooting shooter = Place("Enemies/Shooter", 0, 8).GetComponent<Shooting>();
		shooter.pattern = Shooting.ShootingPattern.FanReverse;
		shooter.count = 2;
		play.Do("wait 5.6");
		List<Vector2> shots = All("ShotBullet(Clone)").Select(bullet => bullet.rigidbody2D.velocity).ToList();
		Assert.Equal(new[] { -140, -140, -40, -40 }, shots.Select(v => Mathf.RoundToInt(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg)).OrderBy(a => a));
	}

	[Fact]
	public void BulletIsGoneOnceOutOfSight() {
		Play play = Quiet("score_01");
		GameObject bullet = Place("Enemies/ShotBullet", 0, 14);
		bullet.rigidbody2D.velocity = new Vector2(0, 10);
		play.Do("wait 0.1");
		Assert.True(bullet != null);
		play.Do("wait 0.4");
		Assert.True(bullet == null);
	}

	// Steering changes the velocity by at most 0.02 a frame and keeps under the top speed.
	[Fact]
	public void RoamingSteersGraduallyWithinItsTopSpeed() {
		Play play = Quiet("score_01");
		GameObject grunt = Place("Enemies/Grunt", 0, 8);
		grunt.GetComponent<Roaming>().enabled = true;
		Vector2 last = Vector2.zero;
		for (int frame = 0; frame < 180; frame++) {
			play.host.Wait(Host.Frame);
			Vector2 v = grunt.rigidbody2D.velocity;
			Assert.True((v - last).magnitude <= 0.0201f);
			Assert.True(v.magnitude <= 3.0001f);
			last = v;
		}
		Assert.True(last.magnitude > 1);
	}

	[Fact]
	public void FlyerTurnsSlowlyTowardItsHeading() {
		Play play = Quiet("score_01");
		GameObject flyer = Place("Enemies/Flyer", -5, 8);
		flyer.rigidbody2D.velocity = new Vector2(3, 0);
		play.Do("wait 1");
		Assert.Equal(-11.8f, flyer.transform.rotation.eulerAngles.z - 360, 0.25f);
	}
}

/*
 * Checks the background animation: the knights' feet swing back and forth, and the sun follows an
 * arc as survival time runs out. Angle maps the Euler z angle into -180..180 so that backward
 * swings compare as negatives.
 */
using UnityEngine;
using Xunit;

public class SceneryTests {
	static float Angle(string foot) {
		float z = GameObject.Find("Background/" + foot + " foot").transform.rotation.eulerAngles.z;
		return z > 180 ? z - 360 : z;
	}

	// Without a survival clock the sun stays where it starts.
	[Fact]
	public void KnightsFeetSwingBackAndForth() {
		Play play = Play.Level("score_01");
		string[] feet = { "left_knight_feet/left", "left_knight_feet/right", "right_knight_feet/left", "right_knight_feet/right" };
		// Peak angle of each foot: the feet reach it at 0.3 s, are back at 0 by 0.6 s and reach
		// the peak again by 1.5 s.
		float[] swing = { 20, -15, 20, -20 };
		play.Do("wait 0.3");
		Vector3 sun = Sun();
		for (int i = 0; i < 4; i++) Assert.Equal(swing[i], Angle(feet[i]), 0.5f);
		play.Do("wait 0.3");
		for (int i = 0; i < 4; i++) Assert.Equal(0, Angle(feet[i]), 0.5f);
		play.Do("wait 0.9");
		for (int i = 0; i < 4; i++) Assert.Equal(swing[i], Angle(feet[i]), 0.5f);
		Assert.Equal(sun, Sun());
	}

	static Vector3 Sun() {
		return GameObject.Find("Sun").transform.position;
	}

	[Fact]
	public void SunCrossesTheSkyWithTheSurvivalTime() {
		Play play = Play.Level("survival_03").Do("wait 0.1");
		Vector3 start = Sun();
		Assert.Equal(-8, start.x, 0.1f);
		Assert.Equal(6, start.y, 0.1f);
		// The sun starts at (-8, 6) on a radius of 10 and its angle moves evenly toward π minus
		// the start angle, (8, 6), over 45 s; after 4.5 s it has gone a tenth of the way.
		float radius = 10, angle = Mathf.Atan2(6, -8);

		play.Do("wait 4.4");
		float moved = angle - (2 * angle - Mathf.PI) * 4.5f / 45;
		Assert.Equal(radius * Mathf.Cos(moved), Sun().x, 0.05f);
		Assert.Equal(radius * Mathf.Sin(moved), Sun().y, 0.05f);

		SurvivalBasedLevel level = LevelManager.current.GetComponent<SurvivalBasedLevel>();
		// With no time left, the sun sits at its end point within one frame.
		level.TimeLeft = 0;
		play.Do("wait 0.02");
		Assert.Equal(8, Sun().x, 0.01f);
		Assert.Equal(6, Sun().y, 0.01f);
	}
}

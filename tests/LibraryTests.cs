/*
 * Checks that the logging helpers name their caller and that DKMathUtils maps ranges and compares
 * angles as the assertions describe.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests {
	[Fact]
	public void LogLinesNameTheirCaller() {
		List<string> log = new List<string>();
		System.Action<string> sink = Debug.sink;
		// The sink is swapped for a list so the lines can be read back, and it is restored in
		// finally, so later tests get the old sink even if a call throws.
		Debug.sink = log.Add;
		try {
			Logging.Log("threat", 0.5f);
			Logging.LogFormat("{0} of {1}", 2, 3);
			Logging.LogCall();
		} finally {
			Debug.sink = sink;
		}
		// Each line ends with Class::Method of the caller and ">->->". Log then adds its arguments
		// joined with a trailing comma, LogFormat adds the formatted text, and LogCall adds
		// nothing.
		Assert.EndsWith(" LibraryTests::LogLinesNameTheirCaller >->-> threat,0.5,", log[0]);
		Assert.EndsWith(" LibraryTests::LogLinesNameTheirCaller >->-> 2 of 3", log[1]);
		Assert.EndsWith(" LibraryTests::LogLinesNameTheirCaller >->->", log[2]);
	}

	[Fact]
	public void RangesMapLinearlyWithoutClamping() {
		Assert.Equal(150, DKMathUtils.TransformToRange(5, 0, 10, 100, 200));
		// 15 lies outside 0..10 and maps to 250, past 200, so results are not clamped.
		Assert.Equal(250, DKMathUtils.TransformToRange(15, 0, 10, 100, 200));
		Assert.Equal(0.25f, DKMathUtils.TransformToNormalRange(-1, -2, 2));
		Assert.Equal(-1, DKMathUtils.TransformFromNormalRange(0.25f, -2, 2));
	}

	[Fact]
	public void AnglesNormalizeAndCompareTheShortWayRound() {
		// Degrees wrap into [0, 360): -30 gives 330 and 360 gives 0. Radians wrap so that 4
		// becomes 4 - 2π, while -π stays -π.
		Assert.Equal(330, DKMathUtils.NormalizeAngleDeg(-30));
		Assert.Equal(5, DKMathUtils.NormalizeAngleDeg(725));
		Assert.Equal(0, DKMathUtils.NormalizeAngleDeg(360));
		Assert.Equal(4 - 2 * Mathf.PI, DKMathUtils.NormalizeAngleRad(4), 4);
		Assert.Equal(-Mathf.PI, DKMathUtils.NormalizeAngleRad(-Mathf.PI), 4);

		Assert.Equal(20, DKMathUtils.AnglesDistanceDeg(350, 10));
		Assert.Equal(180, DKMathUtils.AnglesDistanceDeg(-90, 90));
		Assert.Equal(0.2f, DKMathUtils.AnglesDistanceRad(0.1f, 2 * Mathf.PI - 0.1f), 4);

		// The arc from 350 to 30 wraps through 0, and either order of bounds accepts 10. The end
		// 30 counts as inside, and 40 does not.
		Assert.True(DKMathUtils.AngleInRangeDeg(10, 350, 30));
		Assert.True(DKMathUtils.AngleInRangeDeg(10, 30, 350));
		Assert.False(DKMathUtils.AngleInRangeDeg(40, 350, 30));
		Assert.True(DKMathUtils.AngleInRangeDeg(30, 350, 30));
		Assert.True(DKMathUtils.AngleInRangeRad(0, -0.5f, 0.5f));
		Assert.False(DKMathUtils.AngleInRangeRad(1, -0.5f, 0.5f));
	}
}

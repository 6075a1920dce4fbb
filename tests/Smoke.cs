using UnityEngine;
using Xunit;

public class SmokeTests {
	[Fact]
	public void ScoreLevelCountsDown() {
		Play play = Play.Level("score_01").Do("wait 2");
		Assert.True(play.Logged("[text] HUD/ResourceCount: 44"));
	}
}

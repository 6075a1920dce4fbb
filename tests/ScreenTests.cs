/*
 * Checks menu screens: the unpause countdown resumes the level, every named screen can be shown,
 * and showing a screen again reuses the same object.
 */
using UnityEngine;
using Xunit;

public class ScreenTests {
	[Fact]
	public void UnpauseCounterCountsDownAndResumesTheLevel() {
		Play play = Play.Level("score_01").Do("wait 1", "pause");
		// HUD lines counted at pause must stay the same while paused, showing the HUD does not
		// update until play resumes.
		int countdownLines = play.Count("HUD/ResourceCount");
		play.Do("show UnpauseCounter", "wait 2");
		// 3, 2 and 1 each show once while timeScale stays 0, and play resumes by 2.5 s.
		foreach (int n in new int[] { 3, 2, 1 }) {
			Assert.Equal(1, play.Count("CountdownText/front: Back to business in " + n + "..."));
		}
		Assert.Equal(LevelState.Paused, LevelManager.State);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(countdownLines, play.Count("HUD/ResourceCount"));
		play.Do("wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(LevelState.Running, LevelManager.State);
		play.Do("wait 1");
		Assert.True(play.Count("HUD/ResourceCount") > countdownLines);
	}

	[Fact]
	public void EveryScreenTheGameNamesCanBeShown() {
		Play play = Play.Level("score_01");
		foreach (string name in new string[] { Screens.BUY_GEMS, Screens.CONTINUE_POPUP, Screens.LEVEL_COMPLETE_MENU, Screens.LEVEL_GOALS, Screens.PAUSE_MENU, Screens.LIVES_REFILL_POPUP }) {
			play.Do("show " + name, "wait 0.02");
			Assert.NotNull(GameObject.Find(name));
		}
	}

	[Fact]
	public void ShowingAScreenAgainReusesIt() {
		Play play = Play.Level("score_01").Do("wait 0.1", "pause", "show UnpauseCounter", "wait 2.5");
		UnpauseCounter counter = GameObject.Find("UnpauseCounter").GetComponent<UnpauseCounter>();
		Assert.Equal(0, counter.unpauseCountdown);
		play.Do("pause", "show UnpauseCounter", "wait 1");
		// The reused counter restarts above zero and is part way down after 1 s.
		Assert.InRange(counter.unpauseCountdown, 0.1f, 2.9f);
	}
}

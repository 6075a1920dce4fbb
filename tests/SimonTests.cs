using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SimonTests {
	// The notes sung so far (or the last few), read from the "[sound] simonN" lines.
	static List<int> Sung(Play play, int last = 0) {
		List<int> notes = new List<int>();
		foreach (string line in play.log) {
			if (line.StartsWith("[sound] simon") && char.IsDigit(line[13])) notes.Add(line[13] - '0');
		}
		return last > 0 ? notes.GetRange(notes.Count - last, last) : notes;
	}

	// One throw low past the singers, then a tap on each singer to answer: the knight dashes and bounces.
	static void Answer(Play play, IEnumerable<int> notes) {
		play.Do("down 8 2.5", "up 8 2.5", "wait 0.4");
		foreach (int note in notes) {
			play.Do("down " + 4 * (note - 1) + " 5", "up " + 4 * (note - 1) + " 5", "wait 0.6");
		}
	}

	[Fact]
	public void RightAnswerGrowsTheTune() {
		Play play = Play.Level("simon_01").Do("wait 5");
		List<int> tune = Sung(play, 1);
		Answer(play, tune);
		play.Do("wait 3");
		Assert.Equal(1, play.Count("[sound] dash"));
		Assert.True(play.Logged("[sound] simon_success"));
		// Played once, answered once, then played back two notes longer.
		List<int> sung = Sung(play);
		Assert.Equal(5, sung.Count);
		Assert.Equal(tune[0], sung[2]);
		Assert.False(play.Logged("simon_fail"));
	}

	[Fact]
	public void WrongAnswersBurnTheKnightAndCostLivesUntilTheLevelIsLost() {
		Play play = Play.Level("simon_01").Do("wait 5");
		int wrong = (Sung(play, 1)[0] + 1) % 3;
		Answer(play, new int[] { wrong });
		Assert.True(play.Logged("[sound] knight_burnt"));
		Assert.True(play.Logged("[text] HUD/ResourceCount: 2"));
		play.Do("wait 2");
		List<int> sung = Sung(play);
		Assert.Equal(new List<int> { sung[0], sung[0] }, sung);
		Answer(play, new int[] { wrong });
		play.Do("wait 2");
		// A knight lost off the screen while answering costs the last life.
		play.Do("down 9.5 2", "up 9.5 2", "wait 2");
		Assert.Equal(3, play.Count("[sound] simon_fail"));
		Assert.Equal(2, play.Count("[sound] knight_burnt"));
		Assert.True(play.Logged("[text] HUD/ResourceCount: 0"));
		Assert.Equal(1, play.Count("[level] simon_01 lost"));
		Assert.Equal(LevelState.Lost, LevelManager.State);
	}

	[Fact]
	public void AnsweringTheTuneToWinPlaysTheWinTune() {
		Play play = Play.Level("simon_01").Do("wait 5");
		Answer(play, Sung(play, 1));
		play.Do("wait 3.5");
		Answer(play, Sung(play, 3));
		Assert.Equal(4, play.Count("[sound] dash"));
		Assert.Equal(2, play.Count("[sound] simon_success"));
		play.Do("wait 5.5");
		Assert.True(play.Logged("[sound] simon_win"));
		Assert.Equal(1, play.Count("[level] simon_01 won"));
		Assert.Equal(1 + 1 + 3 + 3 + 16, Sung(play).Count);
	}

	[Fact]
	public void DashAimsAboveTheSingerUnderTheTapAndBounceReturnsTowardTheMiddle() {
		Play.Level("simon_01").Do("wait 0.1");
		SimonLevel level = LevelManager.current.GetComponent<SimonLevel>();
		float angle = 0.4f * Mathf.PI;
		Vector3 left = level.GetDashPosition(new Vector3(-3.5f, 9, 0));
		Assert.Equal(-4 + Mathf.Cos(angle), left.x, 3);
		Assert.Equal(5 + Mathf.Sin(angle), left.y, 3);
		Vector3 middle = level.GetDashPosition(new Vector3(0.5f, 2, 0));
		Assert.Equal(0, middle.x, 3);
		Assert.Equal(6, middle.y, 3);
		Assert.Equal(new Vector3(2, 3, 0), level.GetDashPosition(new Vector3(2, 3, 0)));

		// The bounce peaks 10 units up, right above the middle.
		Vector2 bounce = level.GetBounceVelocity(new Vector3(3, 7, 0));
		float timeToApex = bounce.y / 9.81f;
		Assert.Equal(10, bounce.y * timeToApex / 2, 3);
		Assert.Equal(0, 3 + bounce.x * timeToApex, 3);
	}
}

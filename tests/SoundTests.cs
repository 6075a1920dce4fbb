/*
 * Checks game audio: mute toggles silence sounds and music and still hold after a scene reload,
 * knight events play their sounds unless muted, and the audio objects are made only once.
 */
using UnityEngine;
using Xunit;

public class SoundTests {
	[Fact]
	public void MuteTogglesSilenceTheGameAndPersist() {
		Play play = Play.Level("score_01").Do("wait 2", "down 8 3", "up 8 3", "wait 0.4", "down 4 8", "up 4 8");
		// Music is expected to fade in to 0.2 over 1 s.
		Assert.True(play.Logged("[music] volume 0.2 over 1s"));
		Assert.Equal(1, play.Count("[sound] dash"));

		SoundManager.ToggleSounds();
		SoundManager.ToggleMusic();
		Assert.Equal(1, play.Count("[music] volume 0 over 0s"));

		// Reloading the level with music off sets volume 0 again; toggling music back sets 0.2 at
		// once.
		Scenes.Level("score_01");
		play.Do("wait 0.1");
		Assert.Equal(2, play.Count("[music] volume 0 over 0s"));
		SoundManager.ToggleMusic();
		Assert.True(play.Logged("[music] volume 0.2 over 0s"));
	}

	[Theory]
	[InlineData("KNIGHT_DASHED", "dash", 1, 1, 1)]
	[InlineData("KNIGHT_BURNT", "knight_burnt", 1, 1, 1)]
	[InlineData("KNIGHT_EXPLODED", "explosion", 1, 1, 1)]
	[InlineData("KNIGHT_BOUNCED", "ouch", 40, 20, 36)]
	[InlineData("KNIGHT_THROWN", "scream", 200, 2, 25)]
	public void KnightEventsPlayTheirSoundsUnlessMuted(string knightEvent, string sound, int times, int min, int max) {
		Play play = Play.Level("maze_01").Do("wait 0.1");
		GameObject knight = new GameObject("Knight");
		knight.AddComponent<Knight>();
		System.Action broadcast = () => {
			for (int i = 0; i < times; i++) {
				if (knightEvent == "KNIGHT_BOUNCED") Messenger<GameObject, GameObject>.Broadcast(knightEvent, knight, knight);
				else Messenger<GameObject>.Broadcast(knightEvent, knight);
			}
		};
		broadcast();
		// The trailing space makes the count match this exact sound name.
		Assert.InRange(play.Count("[sound] " + sound + " "), min, max);
		int heard = play.Count("[sound]");
		SoundManager.ToggleSounds();
		broadcast();
		// After muting, the same broadcasts add no sound line.
		Assert.Equal(heard, play.Count("[sound]"));
	}

	[Fact]
	public void AudioObjectsAreCreatedOnce() {
		Play.Level("score_01").Do("wait 0.1");
		Assert.NotNull(GameObject.Find("MasterAudio"));
		// The first playlist is renamed, so a second one made by the new initializer would be
		// found under the old name.
		GameObject.Find("PlaylistController(Clone)").name = "FirstPlaylist";
		new GameObject("SecondInitializer").AddComponent<MasterAudioInitializer>();
		Assert.Null(GameObject.Find("PlaylistController(Clone)"));
	}
}

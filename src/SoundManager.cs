/*
 * Plays sound effects for knight events and sets the music playlist volume through MasterAudio,
 * both gated by mute flags saved with PlayerPrefsX. Start subscribes five handlers to Messenger
 * events and applies the saved music flag. OnDestroy removes those same subscriptions. The static
 * methods flip the flags, and both effect helpers check the sound flag before playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// While true, muteSounds reads true whatever preference is saved, because the getter ORs this
	/// flag in.
	/// </summary>
	private static bool forceMuteSounds = false;
	private static bool forceMuteMusic = false;

	/// <summary>
	/// Playlist volume used whenever music is unmuted.
	/// </summary>
	private static float musicVolume = 0.2f;

	public static bool muteSounds
	{
		get {
			return forceMuteSounds || PlayerPrefsX.GetBool("muteSounds");
		}
		set {
			PlayerPrefsX.SetBool("muteSounds",value);
		}
	}
	
	public static bool muteMusic
	{
		get {
			return forceMuteMusic || PlayerPrefsX.GetBool("muteMusic");
		}
		set {
			PlayerPrefsX.SetBool("muteMusic", value);
		}
	}
	

	void Start()
	{
		// Listen for Knight hitting something.
		Messenger<GameObject, GameObject>.AddListener("KNIGHT_BOUNCED", onKnightHit);

		// Listen for Knight getting caught.
		Messenger<GameObject>.AddListener("KNIGHT_THROWN", onKnightThrown);

		// Listen for Knight exploding!
		Messenger<GameObject>.AddListener("KNIGHT_EXPLODED", OnKnightExploded);

		// Listen for Knight Dashing!
		Messenger<GameObject>.AddListener("KNIGHT_DASHED", OnKnightDashed);
		
		// Listen for Knight Burning!
		Messenger<GameObject>.AddListener("KNIGHT_BURNT", OnKnightBurnt);

		if (muteMusic == true)
		{
			// A zero-length fade silences the playlist at once; unmuted music instead fades in
			// over one second.
			MasterAudio.FadePlaylistToVolume(0f, 0.0f);
		}
		else
		{
			MasterAudio.FadePlaylistToVolume(musicVolume, 1f);
		}
	}
	
	public static void ToggleSounds()
	{
		// Reads the effective flag and saves its negation, so while forceMuteSounds is true the
		// value read back stays true.
		muteSounds = !muteSounds;
		
		Debug.Log(muteSounds);
	}

	public static void ToggleMusic()
	{
		muteMusic = !muteMusic;
		Debug.Log(muteMusic);

		if (muteMusic == true)
		{
			MasterAudio.FadePlaylistToVolume(0f, 0.0f);
		}
		else
		{
			// A zero duration restores the volume at once, unlike the one-second fade in Start.
			MasterAudio.FadePlaylistToVolume(musicVolume, 0f);
		}
	}
	
	public static void FadeInPlaylist()
	{
		if (muteMusic == false)
		{
			MasterAudio.FadePlaylistToVolume(musicVolume, 1f);
		}
	}

	
	public static void PlayEffect(string soundName, float pitch = 1, float delay = 0, float volume = 1)
	{
		if(!muteSounds)
			MasterAudio.PlaySound(soundName, volume, pitch, delay);
	}
	
	public static void PlayRandomClip(string groupName, float delayFuture = 0)
	{
		if(!muteSounds)
			MasterAudio.PlaySound(groupName);
	}


	private void OnDestroy()
	{
		// The names and handlers must match Start's subscriptions exactly, or this destroyed
		// object stays subscribed.
		Messenger<GameObject, GameObject>.RemoveListener("KNIGHT_BOUNCED", onKnightHit);
		Messenger<GameObject>.RemoveListener("KNIGHT_THROWN", onKnightThrown);
		Messenger<GameObject>.RemoveListener("KNIGHT_EXPLODED", OnKnightExploded);
		Messenger<GameObject>.RemoveListener("KNIGHT_DASHED", OnKnightDashed);
		Messenger<GameObject>.RemoveListener("KNIGHT_BURNT", OnKnightBurnt);
	}

	private void OnKnightExploded(GameObject knight)
	{
    	PlayRandomClip("explosion");
	}
    
    private void onKnightHit(GameObject knight, GameObject bouncedOff)
    {
		// Random.value falls in 0 to 1, so about 70% of bounces play the sound.
		if (Random.value < 0.7f) {
			PlayEffect("ouch");
		}
    }

    private void onKnightThrown(GameObject knight)
    {
		// About one throw in twenty screams.
		if (Random.value < 0.05) {
			PlayEffect("scream");
		}
		
		if (Random.value < 0.2) {
		}
    }
    
    private void OnKnightDashed(GameObject knight)
    {
		PlayEffect("dash");
    }

	private void OnKnightBurnt(GameObject knight)
	{
		PlayEffect("knight_burnt");
	}
}

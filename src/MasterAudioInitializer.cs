/*
 * Loads the playlist controller and MasterAudio prefabs from Resources only when no object named
 * MasterAudio exists yet.
 */
using UnityEngine;

public class MasterAudioInitializer : MonoBehaviour
{
	private void Awake()
	{
		if (GameObject.Find("MasterAudio") == null)
        {
            Instantiate(Resources.Load("Audio/PlaylistController"));
            GameObject audio = Instantiate(Resources.Load("Audio/MasterAudio")) as GameObject;
            // The clone is renamed so that the Find check above matches it on later loads.
            audio.name = "MasterAudio";
        }
	}
}

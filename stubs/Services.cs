// Plain stand-ins for outside services the game calls: MasterAudio (the audio device: prints what
// would be heard), GameOps (analytics: prints the event) and the Farseer physics Body type, which
// the game only declares.
using UnityEngine;

public static class MasterAudio {
	public static void PlaySound(string name, float volume = 1, float pitch = 1, float delay = 0) {
		Debug.Log("[sound] " + name + " volume " + volume + " pitch " + pitch + (delay > 0 ? " after " + delay + "s" : ""));
	}

	public static void FadePlaylistToVolume(float volume, float seconds) {
		Debug.Log("[music] volume " + volume + " over " + seconds + "s");
	}
}

public static class GameOps {
	public static void ReportEvent(string name) { Debug.Log("[analytics] " + name); }
}

namespace FarseerPhysics.Dynamics {
	public class Body { }
}

// A stand-in for the PlayerPrefsX helper script.

// Booleans are stored as the ints 0 and 1.
public static class PlayerPrefsX {
	public static bool GetBool(string name) {
		return UnityEngine.PlayerPrefs.GetInt(name, 0) == 1;
	}

	public static void SetBool(string name, bool value) {
		UnityEngine.PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
}

using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Settings shared by every scene: the game config, and the player's progress and balances, which
/// live in PlayerPrefs.
/// </summary>
public static class GlobalSettings {
	public static bool constantSwordDamage = false;

	private static JSONObject config;

	public static JSONObject gameConfig {
		get {
			// Parsed on first use.
			if (config == null) {
				config = JSONObject.Parse(((TextAsset)Resources.Load("Config/GameConfig")).text);
			}
			return config;
		}
	}

	public static int maxLevelCompleted {
		get { return PlayerPrefs.GetInt("maxLevelCompleted", 0); }
		set { PlayerPrefs.SetInt("maxLevelCompleted", value); }
	}

	public static int CoinBalance {
		get { return PlayerPrefs.GetInt("coinBalance", 0); }
		set { PlayerPrefs.SetInt("coinBalance", value); }
	}

	public static int GemBalance {
		get { return PlayerPrefs.GetInt("gemBalance", 0); }
		set { PlayerPrefs.SetInt("gemBalance", value); }
	}
}

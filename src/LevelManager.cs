using System;
using UnityEngine;
using Holoville.HOTween;
using Boomlagoon.JSON;

/// <summary>
/// Loads the level named by levelName from Resources/Levels, adds the rules for its type and ends it
/// once: WAVE_COMPLETED or LEVEL_WON wins, LEVEL_LOST loses.
/// </summary>
public class LevelManager : MonoBehaviour {
	public static LevelManager current;
	public static LevelState State;

	public string levelName;
	public int levelIndex;
	public LevelProperties properties;
	public LevelStats levelStats;
	public HUD hud;
	public ScoreManager scoreManager;
	public GameObject dashTutorial;
	public bool isImmune;
	public tk2dSprite overlay;

	private int lastId;

	void Awake() {
		current = this;
		State = LevelState.Running;
		levelStats = new LevelStats();

		JSONObject levelJson = JSONObject.Parse(((TextAsset)Resources.Load("Levels/" + levelName)).text);
		levelIndex = levelJson.GetInt("levelIndex");

		GameObject level = new GameObject("Level");
		level.transform.parent = transform;
		properties = level.AddComponent<LevelProperties>();
		properties.FromJson(levelJson);

		// Each loader is created by its type name, then reads its own part of the level file.
		int enemyCount = 0;
		JSONArray loaders = levelJson.GetArray("loaders");
		for (int i = 0; i < loaders.Length; i++) {
			JSONObject loaderJson = loaders[i].Obj;
			GameObject loaderObject = new GameObject(loaderJson.GetString("type"));
			loaderObject.transform.parent = level.transform;
			EnemyLoader loader = (EnemyLoader)loaderObject.AddComponent(Type.GetType(loaderJson.GetString("type")));
			loader.FromJson(loaderJson);
			loader.Init();
			loader.InitEnemies();
			enemyCount += loader.enemies.Count;
		}

		// Maze, limited-ammo and procedural levels have no rules of their own.
		LevelBehaviour behaviour = null;
		if (properties.levelType == LevelProperties.LevelType.Score) {
			behaviour = gameObject.AddComponent<ScoreBasedLevel>();
		} else if (properties.levelType == LevelProperties.LevelType.Survival) {
			behaviour = gameObject.AddComponent<SurvivalBasedLevel>();
		} else if (properties.levelType == LevelProperties.LevelType.Simon) {
			behaviour = gameObject.AddComponent<SimonLevel>();
		}
		if (behaviour != null) {
			behaviour.level = level;
			behaviour.enemiesLeft += enemyCount;
		}

		Messenger.AddListener("WAVE_COMPLETED", OnLevelWon);
		Messenger.AddListener("LEVEL_WON", OnLevelWon);
		Messenger.AddListener("LEVEL_LOST", OnLevelLost);
		Messenger.AddListener("COINS_COLLECTED", OnCoinsCollected);
	}

	void OnDestroy() {
		Messenger.RemoveListener("WAVE_COMPLETED", OnLevelWon);
		Messenger.RemoveListener("LEVEL_WON", OnLevelWon);
		Messenger.RemoveListener("LEVEL_LOST", OnLevelLost);
		Messenger.RemoveListener("COINS_COLLECTED", OnCoinsCollected);
	}

	private void OnLevelWon() {
		if (State != LevelState.Running) {
			return;
		}
		State = LevelState.Won;
		LevelStats.consecutiveWins++;
		LevelStats.consecutiveLoses = 0;
		Debug.Log("[level] " + levelName + " won");

		// Personal difficulty is adjusted before the level counts as completed, as it skips replays.
		DifficultyManager.OnLevelWon();
		GlobalSettings.maxLevelCompleted = Mathf.Max(GlobalSettings.maxLevelCompleted, levelIndex);
	}

	private void OnLevelLost() {
		if (State != LevelState.Running) {
			return;
		}
		State = LevelState.Lost;
		LevelStats.consecutiveLoses++;
		LevelStats.consecutiveWins = 0;
		Debug.Log("[level] " + levelName + " lost");

		DifficultyManager.OnLevelLost();
	}

	private void OnCoinsCollected() {
		GlobalSettings.CoinBalance += StoreManager.GetItemCurrentLevelData(Upgrades.COINS_POWERUP)["amount"].Int;
	}

	public void ShakeCamera(float amount) {
		Transform cameraTransform = Camera.main.transform;
		// A shake already running is left to finish, so the camera returns to where it was.
		if (!HOTween.IsTweening(cameraTransform)) {
			HOTween.To(cameraTransform, 0.05f, new TweenParms().Prop("position", new Vector3(0.3f * amount, 0.3f * amount, 0), true).Loops(4, LoopType.Yoyo));
		}
	}

	public void ShowOverlay(bool pauseLevel) {
		Utils.FadeInSprite(overlay, 0.2f, 0.6f, 0);
		if (pauseLevel) {
			State = LevelState.Paused;
			Time.timeScale = 0;
		}
	}

	public void HideOverlay() {
		Utils.FadeOutSprite(overlay, 0.2f, 0, 0);
	}

	public void UnpauseLevel() {
		Time.timeScale = 1;
		State = LevelState.Running;
	}

	public void GotoLevelSelectScreen() {
		Application.LoadLevel("levelselect");
	}

	public int GenerateId() {
		return ++lastId;
	}
}

/*
 * Stores one level's settings as public fields and fills them from a parsed level-file object.
 * levelType must be present and must name a LevelType member. Each other key, when present,
 * overwrites its field through the matching bool, number or int getter.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The settings of one level, read from its level file.
/// </summary>
public class LevelProperties : MonoBehaviour {
	public enum LevelType {
		Score,
		Survival,
		Simon,
		Maze,
		LimitedAmmo,
		Procedural
	}

	/// <summary>
	/// The level type whose threat statistics drive personal difficulty.
	/// </summary>
	public static class GameType {
		/// <summary>
		/// An alias, so code testing for GameType.SPECTRUM is testing for LevelType.Survival.
		/// </summary>
		public const LevelType SPECTRUM = LevelType.Survival;
	}

	public LevelType levelType;
	public bool supportsHealthBasedPD;
	public bool supressPersonalDifficulty;
	public float desiredThreatLevel;
	// 99 means no override.
	public float personalDifficultyDecreaseOverride = 99;

	public int scoreTime;
	public int scoreTarget;
	public int survivalLives;
	public float survivalTime;
	public int simonEnemies;
	public int simonNotesToWin;
	public int simonLives;

	/// <summary>
	/// Keys that are absent keep their defaults.
	/// </summary>
	public void FromJson(JSONObject json) {
		// Enum.Parse matches member names case-sensitively, so "Maze" gives Maze but "maze" throws
		// ArgumentException; a null name throws ArgumentNullException.
		levelType = (LevelType)Enum.Parse(typeof(LevelType), json.GetString("levelType"));
		// Fields are only overwritten, never reset, so a second call on the same object keeps
		// values from the first call for keys the second lacks.
		if (json.ContainsKey("supportsHealthBasedPD")) supportsHealthBasedPD = json.GetBoolean("supportsHealthBasedPD");
		if (json.ContainsKey("supressPersonalDifficulty")) supressPersonalDifficulty = json.GetBoolean("supressPersonalDifficulty");
		if (json.ContainsKey("desiredThreatLevel")) desiredThreatLevel = json.GetNumber("desiredThreatLevel");
		if (json.ContainsKey("personalDifficultyDecreaseOverride")) personalDifficultyDecreaseOverride = json.GetNumber("personalDifficultyDecreaseOverride");
		if (json.ContainsKey("scoreTime")) scoreTime = json.GetInt("scoreTime");
		if (json.ContainsKey("scoreTarget")) scoreTarget = json.GetInt("scoreTarget");
		if (json.ContainsKey("survivalLives")) survivalLives = json.GetInt("survivalLives");
		if (json.ContainsKey("survivalTime")) survivalTime = json.GetNumber("survivalTime");
		if (json.ContainsKey("simonEnemies")) simonEnemies = json.GetInt("simonEnemies");
		if (json.ContainsKey("simonNotesToWin")) simonNotesToWin = json.GetInt("simonNotesToWin");
		if (json.ContainsKey("simonLives")) simonLives = json.GetInt("simonLives");
	}
}

using System.Collections.Generic;

/// <summary>
/// What happened in the current level; the win and loss streaks carry over between levels.
/// </summary>
public class LevelStats {
	public static int consecutiveWins;
	public static int consecutiveLoses;

	public int continuesPurchased;
	/// <summary>
	/// One sample per threat check of a survival level.
	/// </summary>
	public List<float> enemyHeightRollingAverage = new List<float>();
	private int threatenedChecks;

	/// <summary>
	/// Share of the threat checks that found a threat, from 0 to 1.
	/// </summary>
	public float threatPercentage {
		get {
			if (enemyHeightRollingAverage.Count == 0)
				return 0;
			return (float)threatenedChecks / enemyHeightRollingAverage.Count;
		}
	}

	public void OnThreatened() {
		threatenedChecks++;
	}
}

using UnityEngine;

/// <summary>
/// Facade class to control the difficulty level adjustment for each Level, depending on
/// the system's enabled state and users progress
/// </summary>
public class DifficultyManager
{

    /// <summary>
    /// Obtains, or increases, the personal difficulty adjustment amount
    /// This factor is the modifier to increase, or decrease, the personal 
    /// difficulty level for the player.
    /// </summary>
    public static float personalDifficultyAdjustment
    {
        get
        {
            return PlayerPrefs.GetFloat("personalDifficultyAdjustment", 0.0f);
        }
        set
        {
            PlayerPrefs.SetFloat("personalDifficultyAdjustment", value);
        }
    }

    /// <summary>
    /// The Difficulty base amount, for all levels
    /// </summary>
	public static float difficultyBase = 0.0f;

    /// <summary>
    /// Adjusts upwards (and downwards) velocities according to the configuration setting
    /// </summary>
    /// <returns>
    /// Adjusted velocity
    /// </returns>
    /// <param name='baseVelocity'>
    /// Base velocity.
    /// </param>
    /// <param name='enforceMinimum'>
    /// Enforce minimum.
    /// </param>
    public static float FactorUpwardsVelocity(float baseVelocity, bool enforceMinimum = true)
    {
        //Get the base factor
        float adjustmentFactor = GlobalSettings.gameConfig.GetNumber("DifficultyUpwardsVelocityFactor");

        //Check health based personal difficulty
        if (GlobalSettings.gameConfig.GetBoolean("DifficultyAffectsEnemyHealth") && LevelManager.current.properties.supportsHealthBasedPD)
            adjustmentFactor = GlobalSettings.gameConfig.GetNumber("DifficultyUpwardsVelocityFactorWithHealthPD");

        //Factor in the additional difficulty level
        adjustmentFactor = 1 + (adjustmentFactor * Mathf.Sign (personalDifficulty));

        // Compounds per difficulty unit, so the factor is raised to |PD|. For example, factor 0.1
        // and PD -2 give (1 - 0.1)^2 = 0.81 times the base velocity, and PD +2 gives 1.1^2 = 1.21
        // times.
        float newVelocity = baseVelocity * Mathf.Pow (adjustmentFactor, Mathf.Abs(personalDifficulty));

        Logging.Log ("base velocity", baseVelocity, "adjusted", newVelocity, "factor", adjustmentFactor);

        // The 0.35 floor keeps enemies moving when a strongly negative PD would shrink the
        // velocity toward zero. A caller that passes false can get values below it, and a negative
        // base still yields 0.35.
        if (enforceMinimum)
            return Mathf.Max(newVelocity, 0.35f);
        else
            return newVelocity;
    }

    /// <summary>
    /// Adjusts upwards (and downwards) accelerations according to the configuration setting
    /// </summary>
    public static float FactorAcceleration(float baseAccel)
    {
        //Get the base factor
        float adjustmentFactor = GlobalSettings.gameConfig.GetNumber("DifficultyUpwardsAccelFactor");
        
        //Check health based personal difficulty
        if (GlobalSettings.gameConfig.GetBoolean("DifficultyAffectsEnemyHealth") && LevelManager.current.properties.supportsHealthBasedPD)
            adjustmentFactor = GlobalSettings.gameConfig.GetNumber("DifficultyUpwardsAccelFactorWithHealthPD");

        //Factor in the additional difficulty level
        adjustmentFactor = 1 + (adjustmentFactor * Mathf.Sign(personalDifficulty));

        // Uses the same compounding as the velocity. Because the result is clamped at zero,
        // acceleration never turns negative.
        float newAccel = baseAccel * Mathf.Pow(adjustmentFactor, Mathf.Abs(personalDifficulty));

        return Mathf.Max(newAccel, 0.0f);
    }

    /// <summary>
    /// Returns the sword damage; it is not adjusted by the difficulty setting
    /// </summary>
    public static float FactorSwordDamage(float baseDamage, float minDamageAllowed, float maxDamageAllowed)
    {
        return baseDamage;
    }

    public static float FactorEnemyHealth (float baseHealth)
    {
        //Not for constant sword damage
        if (!GlobalSettings.gameConfig.GetBoolean ("DifficultyAffectsEnemyHealth") || !LevelManager.current.properties.supportsHealthBasedPD) 
        {
            return baseHealth;
        }

        if (GlobalSettings.constantSwordDamage)
        {
            // The upgrade is random, and its chance grows linearly with |PD|. For example, PD 3
            // with a config value of 10 gives a 30% chance of adding or removing 15 health.
            if (Random.value < Mathf.Abs(personalDifficulty) / GlobalSettings.gameConfig.GetNumber("DifficultyGruntHealthUpgradeChance"))
            {
                Debug.Log ("Difficulty adjustment - Health " + baseHealth + " changed to " + (baseHealth + (15 * Mathf.Sign(personalDifficulty))));
                baseHealth += 15 * Mathf.Sign(personalDifficulty);
            }

            // Health never drops below 5, even after a downgrade or a small base.
            return Mathf.Max(5, baseHealth);
        }

        //Proportional adjustment
        if (personalDifficulty > 0)
        {
            // Positive PD adds health twice as fast as negative PD removes it. For example, PD 3
            // gives +6, while PD -3 gives RoundToInt(-2.25) = -2.
            return (baseHealth + Mathf.RoundToInt(personalDifficulty * 2.0f));
        }
        else
        {
            return (baseHealth + Mathf.RoundToInt(personalDifficulty * 0.75f));
        }
    }

    /// <summary>
    /// Adjusts the time an enemy orbits around the player to attack, based on the difficulty setting
    /// </summary>
    public static float FactorCirclingEnemyDuration(float baseDuration)
    {
        if (LevelManager.current.properties.levelType == LevelProperties.GameType.SPECTRUM) {
            // A higher PD shortens orbiting time, and a lower PD lengthens it. For example, PD 3
            // with a factor of 10 gives 0.7, and the clamp caps the change at ±30%.
            float adjustmentFactor = 1.0f - (personalDifficulty / GlobalSettings.gameConfig.GetNumber("DifficultyCirclingDurationFactor"));

            adjustmentFactor = Mathf.Clamp(adjustmentFactor, 0.7f, 1.3f);

            return baseDuration * adjustmentFactor;
        } else {
            return baseDuration;
        }
    }

    /// <summary>
    /// Factors the critical chance level based on the personal difficulty
    /// </summary>
    public static float FactorCriticalChance(float baseChance)
    {
        if (personalDifficulty < 0.0f)
        {
            // Only struggling players, those with PD below zero, get a bonus to critical chance.
            // The result is capped by MaxCriticalChance, and the cap is applied only on this
            // branch.
            return Mathf.Min(baseChance + (Mathf.Abs(personalDifficulty) * GlobalSettings.gameConfig.GetNumber("DifficultyCriticalChanceFactor")), GlobalSettings.gameConfig.GetNumber("MaxCriticalChance"));
        }
        else
        {
            return baseChance;
        }
    }

    /// <summary>
    /// Factors the Maximum Velocity for the roaming enemies, based on the current personal difficulty
    /// </summary>
    public static float FactorRoamingMaxVelocity(float baseVelocity)
    {
        // The clamp bounds the final velocity, not the factor, so even PD 0 maps a base outside
        // 2.5–6 into that range.
        float newVelocity = baseVelocity * (1f + (personalDifficulty / GlobalSettings.gameConfig.GetNumber("DifficultyRoamingVelocityFactor")));
        return Mathf.Clamp (newVelocity, 2.5f, 6.0f);
    }

    /// <summary>
    /// Raises the stored adjustment only for the first win of a level at or above the minimum
    /// level, and only when no continues were bought. Replays of completed levels are ignored.
    /// </summary>
    public static void OnLevelWon ()
    {
        // This runs before the early return, so skipped wins are logged too.
        Logging.Log (LevelManager.current.levelIndex, GlobalSettings.maxLevelCompleted);

        // If the player bought continues, or has won previous attempts
        // we skip this check
        if (LevelManager.current.levelStats.continuesPurchased > 0 || LevelManager.current.levelIndex < GlobalSettings.gameConfig.GetInt("DifficultySystemMinLevel") 
            || LevelManager.current.levelIndex <= GlobalSettings.maxLevelCompleted)
        {
            Debug.Log ("Ignoring level won for PD");
            return;
        }

        if (LevelManager.current.properties.levelType == LevelProperties.GameType.SPECTRUM)
        {

            //Default PD increase
            float increaseVal = GlobalSettings.gameConfig.GetNumber("personalDifficultyIncrease");

            //Check for a streak
            if (LevelStats.consecutiveWins >= GlobalSettings.gameConfig.GetInt("DifficultyConsecutiveWinsThreshold"))
            {
                // The streak factor is read as an int, so fractional config values are truncated.
                increaseVal *= GlobalSettings.gameConfig.GetInt("DifficultyConsecutiveWinsFactor");
            }

            //Not worrying about threat level, straight bonus increase.
            if (!GlobalSettings.gameConfig.GetBoolean ("DifficultyAffectedByThreatLevel") || LevelManager.current.levelStats.threatPercentage < LevelManager.current.properties.desiredThreatLevel)
            {
                //Level won, and threat level not achieved, difficulty is too low
                Logging.Log ("Level won, Increasing difficulty. Threat level:", LevelManager.current.levelStats.threatPercentage,"desired threat level", LevelManager.current.properties.desiredThreatLevel);
                // This writes straight to PlayerPrefs, so the change persists across sessions.
                // Clamping happens only when PD is read, which lets the stored value grow beyond
                // the min and max.
                DifficultyManager.personalDifficultyAdjustment += increaseVal;
            }
            else
            {
                //Threat level reached, no need to increase difficulty
                Logging.Log ("Level won, No need to increase difficulty. Threat level:", LevelManager.current.levelStats.threatPercentage,"desired threat level", LevelManager.current.properties.desiredThreatLevel);
            }
        }
    }

    /// <summary>
    /// Mirrors OnLevelWon, but purchased continues do not block the decrease.
    /// </summary>
    public static void OnLevelLost ()
    {
        Logging.Log (LevelManager.current.levelIndex, GlobalSettings.maxLevelCompleted);

        // Losing a level that has already been completed never lowers difficulty.
        if (LevelManager.current.levelIndex <= GlobalSettings.maxLevelCompleted)
        {
            Debug.Log ("Ignoring level lost for PD");
            return;
        }

        if (LevelManager.current.levelIndex < GlobalSettings.gameConfig.GetInt("DifficultySystemMinLevel"))
        {
            return;
        }
								
        //Level lost, and threat level exceeded, difficulty is too high
        if (LevelManager.current.properties.levelType == LevelProperties.GameType.SPECTRUM
            && (LevelManager.current.levelStats.threatPercentage > LevelManager.current.properties.desiredThreatLevel
                    ||  !GlobalSettings.gameConfig.GetBoolean ("DifficultyAffectedByThreatLevel")))
        {
            float decreaseVal = GlobalSettings.gameConfig.GetNumber("personalDifficultyDecrease");

            if (LevelStats.consecutiveLoses >= GlobalSettings.gameConfig.GetInt("DifficultyConsecutiveLosesThreshold"))
            {
                // As with wins, the factor is truncated to an int.
                decreaseVal *= GlobalSettings.gameConfig.GetInt("DifficultyConsecutiveLosesFactor");
            }

            // 99 is the marker for "no override". Any other value replaces the computed decrease,
            // ignoring the loss streak.
            if (LevelManager.current.properties.personalDifficultyDecreaseOverride != 99.0f)
            {
                DifficultyManager.personalDifficultyAdjustment -= LevelManager.current.properties.personalDifficultyDecreaseOverride;
            }
            else
            {
                DifficultyManager.personalDifficultyAdjustment -= decreaseVal;
            }

            Logging.Log ("Level lost, adjusting difficulty to", DifficultyManager.personalDifficultyAdjustment);
        }
        else
        {
            //Threat level not exceeded, no need to decrease difficulty
            Logging.Log ("Threat level too low, not adjusting difficulty", LevelManager.current.levelStats.threatPercentage, LevelManager.current.properties.desiredThreatLevel);
        }
    }

    /// <summary>
    /// This is the effective personal difficulty that all the Factor methods use. On suppressed
    /// levels, or levels below the minimum, the stored adjustment is ignored entirely.
    /// </summary>
    public static float personalDifficulty
    {
        get
        {
            if (LevelManager.current.properties.supressPersonalDifficulty || LevelManager.current.levelIndex < GlobalSettings.gameConfig.GetInt("DifficultySystemMinLevel"))
            {
                return DifficultyManager.difficultyBase;
            }

            float pdMin = GlobalSettings.gameConfig.GetNumber("DifficultySystemMinPersonalDifficulty");
            float pdMax = GlobalSettings.gameConfig.GetNumber("DifficultySystemMaxPersonalDifficulty");

            // Only the sum is clamped. The stored adjustment itself can drift past the bounds, so
            // a long run of wins has to be undone before the effective PD drops.
            return Mathf.Clamp(DifficultyManager.difficultyBase + DifficultyManager.personalDifficultyAdjustment, pdMin, pdMax);
        }
    }

}

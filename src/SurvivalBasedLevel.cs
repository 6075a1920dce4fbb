/*
 * Runs a survival level whose lives and countdown come from the level properties. Each escape
 * reported over the messenger costs a life unless the manager is immune and lowers the inherited
 * enemiesLeft. While running, a once-per-second sample feeds threat and enemy-height statistics to
 * the level stats.
 */
using UnityEngine;
public class SurvivalBasedLevel : LevelBehaviour {
    private float timeSinceLastThreatCheck;
    
    public int LivesLeft {
        get;
        set;
    }
    
    public int EnemiesEscaped {
        get;
        set;
    }
    public float TotalTime {
        get;
        set;
    }
    
    public float TimeLeft {
        get;
        set;
    }
    
	private void Start() {
        LivesLeft = level.GetComponent<LevelProperties>().survivalLives;
        TotalTime = TimeLeft = level.GetComponent<LevelProperties>().survivalTime;
        EnemiesEscaped = 0;
        updateLives();
        timeSinceLastThreatCheck = Time.time;
        Messenger<GameObject>.AddListener("ENEMY_ESCAPED", OnEnemyEscaped);
	}
	
	// Update is called once per frame
	private void Update() {
        if (LevelManager.State == LevelState.Running) {
            TimeLeft -= Time.deltaTime;

            // timeSinceLastThreatCheck holds the Time.time of the last sample, so sampling runs at
            // most once per second.
            if (Time.time - timeSinceLastThreatCheck > 1) {
                timeSinceLastThreatCheck = Time.time;
                
                // More than one Enemies-layer collider in the band x -9 to 9, y 10 to 15 counts as
                // a threat.
                if (Physics2D.OverlapAreaAll(new Vector2(-9, 15), new Vector2(9, 10), 1 << LayerMask.NameToLayer("Enemies")).Length > 1) {
                    LevelManager.current.levelStats.OnThreatened();
                }
                
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                float enemyHeightSum = 0;
                int numEnemies = 0;
                for (int i = 0; i < enemies.Length; i++) {
                    HittableEnemy enemy = enemies[i].GetComponent<HittableEnemy>();
                    // Only living, non-dummy enemies above y 0 are averaged; with none, 0 is
                    // recorded so every check adds one sample.
                    if (enemy && enemy.isAlive && !enemy.isDummyObject) {
                        if (enemy.transform.position.y > 0)
                        {
                            enemyHeightSum += enemy.transform.position.y;
                            numEnemies++;
                        }
                    }
                }
                if (numEnemies > 0) {
                    LevelManager.current.levelStats.enemyHeightRollingAverage.Add(enemyHeightSum / numEnemies);
                } else {
                    LevelManager.current.levelStats.enemyHeightRollingAverage.Add(0);
                }
            }
        }
	}

	protected override void OnDestroy() {
	    Messenger<GameObject>.RemoveListener("ENEMY_ESCAPED", OnEnemyEscaped);
		base.OnDestroy();
	}

	public void OnEnemyEscaped(GameObject enemy) {
		EnemiesEscaped++;
        if (!LevelManager.current.isImmune)
        {
            LivesLeft--;
        }
		updateLives();
		// The clip counts lives lost from three: with 2 lives left it plays lose_life1.
		SoundManager.PlayEffect("lose_life" + (3 - LivesLeft));
        LevelManager.current.ShakeCamera(0.7f);
        enemiesLeft--;

        if (LivesLeft == 1) {
		    Utils.BounceInGameText("one life left", new Vector3(6, 11, 1), 1.3f, 1, new Color(1, 0.3f, 0.3f));
        }

		// Losing is checked first, so taking the last life with the last enemy loses the level.
		if (LivesLeft == 0) {
			Messenger.Broadcast("LEVEL_LOST");
		} else if (enemiesLeft == 0) {
			Messenger.Broadcast("WAVE_COMPLETED");
		}
	}

	private void updateLives() {
        // Negative counts are skipped, so the HUD keeps its last non-negative value.
        if (LivesLeft >= 0) {
	        LevelManager.current.hud.UpdateResourceCount(LivesLeft);
        }
	}
}

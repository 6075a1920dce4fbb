/*
 * Runs a timed score level: a countdown read from the level properties is shown on the HUD rounded
 * up, and when it runs out the score is compared with the target to win or lose.
 */
using UnityEngine;
public class ScoreBasedLevel : LevelBehaviour {
    private float timeLeft;
    private float startTime;
    private bool warningDisplayed;
    
    public int TotalTime {
        get;
        set;
    }
    
    public float TargetScore {
        get;
        set;
    }

    private void Start() {
        TotalTime = level.GetComponent<LevelProperties>().scoreTime;
        TargetScore = level.GetComponent<LevelProperties>().scoreTarget;
        timeLeft = TotalTime;
        
        LevelManager.current.hud.UpdateResourceCount(Mathf.CeilToInt(timeLeft));
    }
	
	// Update is called once per frame
	void Update () {
        // The end check comes before this frame's decrement, so the result is broadcast on the
        // frame after the clock first goes negative.
        if (LevelManager.State == LevelState.Running && timeLeft < 0) {
			if (LevelManager.current.scoreManager.score >= TargetScore) {
                Messenger.Broadcast("WAVE_COMPLETED");
			} else {
				Messenger.Broadcast("LEVEL_LOST");
			}
		}

        if (LevelManager.State == LevelState.Running) {
            timeLeft -= Time.deltaTime;

            LevelManager.current.hud.UpdateResourceCount(Mathf.CeilToInt(timeLeft));

            if (timeLeft < 6 && !warningDisplayed) {
                warningDisplayed = true;
                Utils.BounceWarningText("5 seconds left", new Vector2(0, 0.5f * tk2dCamera.Instance.ScreenExtents.height), 2, 1, new Color(1,0,0,1), new Color(0,0,0,1));
            }
		}
	}

    public void AddTime(int amount) {
        // Added time can lift the clock back above 6, but warningDisplayed is never cleared, so
        // the warning does not show again.
        timeLeft += amount;
    }
}

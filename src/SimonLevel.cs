using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Memory round: the tune in notes is played back, then the player must hit the singers in the same
/// order.
/// </summary>
public class SimonLevel : LevelBehaviour {
	private int livesLeft;
	private int notesToWin;
    private bool stopOnWin;
	
	private List<int> notes;
	private List<GameObject> enemies;
	private List<SimonEnemy> simonEnemies;
    private ShotController shotController;
    private GameObject currKnight;

    private bool playback;
	private int playbackIndex;
	private float playbackNextNoteTime;
	private float playbackInterval;
	private int hitIndex;
	private Dictionary<int, int> lastIndexForNote;
	
	// Use this for initialization
	private void Start () {
        notes = new List<int>();
		enemies = new List<GameObject>();
		simonEnemies = new List<SimonEnemy>();
		lastIndexForNote = new Dictionary<int, int>();
        
		int numberOfEnemies = LevelManager.current.properties.simonEnemies;
		notesToWin = LevelManager.current.properties.simonNotesToWin;
		livesLeft = LevelManager.current.properties.simonLives;
		stopOnWin = true;

        LevelManager.current.hud.UpdateResourceCount(livesLeft);

		for (int i = 0; i < numberOfEnemies; i++) {
		    GameObject enemy = Instantiate(Resources.Load("Enemies/SimonEnemy")) as GameObject;
			// Singers are spaced 4 units apart and centred on x = 0; with 3 enemies x is -4, 0, 4.
			enemy.transform.position = new Vector3(4*(i-0.5f*(numberOfEnemies - 1)), 5, 1);
			enemies.Add(enemy);
			
			SimonEnemy simonEnemy = enemy.GetComponent<SimonEnemy>();
		    simonEnemy.note = i;
			simonEnemies.Add(simonEnemy);
		}
		
		shotController = GameObject.Find("ShotController").GetComponent<ShotController>();
		shotController.Disable();
		
		playback = true;
		playbackIndex = 0;
		playbackNextNoteTime = Time.time + 4;
        playbackInterval = 0.5f;
		
		// The first round starts with a single random note, played 4 seconds after Start.
		notes.Add(Random.Range(0, enemies.Count));

        StartCoroutine(DisplayStartMessage());
        
        Messenger<GameObject, GameObject, float>.AddListener("ENEMY_HIT", OnEnemyHit);
        Messenger<GameObject>.AddListener("KNIGHT_THROWN", OnKnightThrown);
        Messenger<GameObject>.AddListener("KNIGHT_DESTROYED", OnKnightDestroyed);
    }

    private IEnumerator DisplayStartMessage() {
        yield return new WaitForSeconds(1.7f);
        Utils.BounceWarningText("Listen and Repeat!", new Vector2(0, 0.5f * tk2dCamera.Instance.ScreenExtents.height), 2, 1, new Color(1, 0, 0), new Color(0, 0, 0));
    }

	protected override void OnDestroy() {
		Messenger<GameObject, GameObject, float>.RemoveListener("ENEMY_HIT", OnEnemyHit);
        Messenger<GameObject>.RemoveListener("KNIGHT_THROWN", OnKnightThrown);
        Messenger<GameObject>.RemoveListener("KNIGHT_DESTROYED", OnKnightDestroyed);
	}
	
	// Update is called once per frame
	private void Update () {
		if (playback && Time.time > playbackNextNoteTime) {
			// Each note's index is also the index of its singer, since Start assigns note = i.
			simonEnemies[notes[playbackIndex]].PlayNote();
			playbackIndex++;
            if (playbackIndex == notes.Count) {
                playback = false;
                StartCoroutine(EnableShotController());
            }
            else {
                playbackNextNoteTime += playbackInterval;
            }
		}
	}

    private IEnumerator EnableShotController() {
        yield return new WaitForSeconds(0.2f);
        shotController.Enable();
    }
    
    private void OnEnemyHit(GameObject enemy, GameObject hittingObject, float damage) {
        // Hits during playback are ignored so the player cannot answer before the tune ends.
        if (playback) {
            return;
        }
        
        // hitIndex is the position in the tune the player must hit next; StartPlayback resets it
        // to 0.
        if (enemy != enemies[notes[hitIndex]]) {
            // Wrong note
            currKnight.GetComponent<Knight>().Burn();
            OnFailed();
        } else {
            simonEnemies[notes[hitIndex]].PlayNoteSound();
            hitIndex++;

            if (hitIndex == notes.Count) {
                SoundManager.PlayEffect("simon_success");
                Sequence sequence = new Sequence();
                
                sequence.Append(HOTween.To(currKnight.transform, 0.2f, new TweenParms().Prop("rotation", Quaternion.AngleAxis(180, new Vector3(0, 0, 1)), true).Ease(EaseType.EaseInSine)));
                sequence.Append(HOTween.To(currKnight.transform, 0.2f, new TweenParms().Prop("rotation", Quaternion.AngleAxis(180, new Vector3(0, 0, 1)), true)));
                sequence.Append(HOTween.To(currKnight.transform, 0.2f, new TweenParms().Prop("rotation", Quaternion.AngleAxis(180, new Vector3(0, 0, 1)), true)));
                sequence.Append(HOTween.To(currKnight.transform, 0.2f, new TweenParms().Prop("rotation", Quaternion.AngleAxis(180, new Vector3(0, 0, 1)), true).Ease(EaseType.EaseOutSine)));
                
                sequence.Play();
                
                // Colliders are turned off so the spinning knight cannot register more hits on
                // this tune.
                foreach (Collider2D collider in currKnight.GetComponents<Collider2D>()) {
                    collider.enabled = false;
                }
                // The knight has answered; losing it later costs nothing.
                currKnight = null;

                if (stopOnWin && notes.Count >= notesToWin) {
                    StartCoroutine(StartWinSequence());
                } else {
                    // The tune grows by two notes while shorter than 5, then by one.
                    int newNotes = (notes.Count < 5) ? 2 : 1;
                    AddNotes(newNotes);
                    StartPlayback();
                }
            }
        }
	}
	
	private void OnFailed() {
        SoundManager.PlayEffect("simon_fail");
		livesLeft -= 1;

        LevelManager.current.hud.UpdateResourceCount(livesLeft);

		if (livesLeft == 0) {
            // Running out of lives still wins if the tune already grew past notesToWin.
            if (notes.Count > notesToWin) {
                StartCoroutine(StartWinSequence());
            } else {
	            Messenger.Broadcast("LEVEL_LOST");
            }
		} else {
            StartPlayback();
		}
	}

    private IEnumerator StartWinSequence() {
        AddWinNotes(16);
        playbackInterval = 0.2f;
        StartPlayback();
        
        // Waits for the 1.5 second playback delay and then the whole tune, one playbackInterval
        // a note and one more.
        yield return new WaitForSeconds(1.5f + playbackInterval * (notes.Count + 1));
        SoundManager.PlayEffect("simon_win");
        Messenger.Broadcast("LEVEL_WON");
    }

    private void StartPlayback() {
		playback = true;
		playbackIndex = 0;
		playbackNextNoteTime = Time.time + 1.5f;
		hitIndex = 0;
	}

	/// <summary>
	/// A rejected random note loops again without decrementing, so the loop retries until a note is
	/// accepted.
	/// </summary>
	private void AddNotes(int numberOfNotes) {
		while (numberOfNotes > 0) {
			int note = Random.Range(0, enemies.Count);
			
			// Don't add two notes in a row
			if (notes.Count == 1 && note == notes[0]) {
				continue;
			}

			// Don't add three notes in a row
			if (notes.Count > 2 && note == notes[notes.Count - 1] && note == notes[notes.Count - 2]) {
				continue;
			}
			
			// Find a note with the oldest occurrence
			for (int i = 0; i < enemies.Count; i++) {
				int lastIndex;
				lastIndexForNote.TryGetValue(i, out lastIndex);
				if (notes.Count - lastIndex > 4) {
					note = i;
					break;
				}
			}
			
			lastIndexForNote[note] = notes.Count;
			notes.Add(note);
			numberOfNotes--;
		}
	}

    private void AddWinNotes(int numberOfNotes) {
        // The win tune is built from scratch, replacing the played tune and its history.
        lastIndexForNote.Clear();
        notes.Clear();

        while (numberOfNotes > 0) {
            int note = Random.Range(0, enemies.Count);

            // Don't add two notes in a row
            if (notes.Count > 0 && note == notes[notes.Count - 1]) {
                continue;
            }

            // Find a note with the oldest occurrence
            for (int i = 0; i < enemies.Count; i++) {
                int lastIndex;
                lastIndexForNote.TryGetValue(i, out lastIndex);
                // Same rule as AddNotes but with a gap of more than 5.
                if (notes.Count - lastIndex > 5) {
                    note = i;
                    break;
                }
            }

            lastIndexForNote[note] = notes.Count;
            notes.Add(note);
            numberOfNotes--;
        }
    }

	private void OnKnightThrown(GameObject knight) {
		currKnight = knight;
		shotController.Disable();
	}
	
	private void OnKnightDestroyed(GameObject knight) {
		// Losing the knight that is answering only costs a life while the player is answering and
		// the level is running.
		if (!playback && knight == currKnight && LevelManager.State == LevelState.Running) {
			OnFailed();
		}
	}

	// Find Simon the Wizard and his dash position if our x is within 2 units of him
	// If not, calculate a spot that's a "fair" landing point so our note isn't missed
	public Vector3 GetDashPosition(Vector3 position) {
		foreach (GameObject enemy in enemies) {
			if (position.x > (enemy.transform.position.x - 2) && position.x < (enemy.transform.position.x + 2)) {
				// The singer's x across the screen width maps to an angle from 45 to 135 degrees,
				// so the dash point sits one unit above the singer, leaning toward the centre.
				float angle = DKMathUtils.TransformToRange((enemy.transform.position.x), -0.5f * tk2dCamera.Instance.ScreenExtents.width, 0.5f * tk2dCamera.Instance.ScreenExtents.width, Mathf.PI / 4, (3 * Mathf.PI) / 4);
				return enemy.transform.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
			}
		}
		
		return position;
	}
	
	// Calculate a velocity that'll make our knight land without immediately hitting a platform
	public Vector2 GetBounceVelocity(Vector3 position) {
		float bounceHeight = 10;
		// From h = g * t^2 / 2 the apex of a 10-unit bounce is reached after sqrt(2h / g); with
		// gravity -9.81 that is about 1.43 seconds.
		float timeToApex = Mathf.Sqrt(-2 * bounceHeight / Physics2D.gravity.y);
		float vy = -1 * Physics2D.gravity.y * timeToApex;
		
		// Now figure out the horizontal component based on where we entered the level
		float vx = -1 * position.x / timeToApex;

		return new Vector2(vx, vy);
	}
}

/*
 * Turns enemy hits by player-thrown knights into score and drives an on-screen combo label with
 * HOTween. OnEnemyHit is called through the "ENEMY_HIT" message. It adds points scaled by a
 * growing multiplier, extends or counts the combo, and animates one shared label. The combo ends
 * in one of three ways: Update sees the timer run out, a "KNIGHT_THROWN" message arrives, or the
 * configured maximum combo length is reached, which also pays a bonus. Machine-gun state is read
 * from the ShotController found in Start, so that object must exist by then.
 */
using UnityEngine;
using System;
using Holoville.HOTween;


public class ScoreManager : MonoBehaviour {

	private const int BASE_SCORE = 10;
	private const float MULTIPLIER_RATE = 1.6f;
	/// <summary>
	/// Seconds a combo stays open after each counted hit; the label's tilt tween also uses it as
	/// its duration.
	/// </summary>
	private const float ComboHitInterval = .70f;
	

	public int score { get; set; }
	private float multiplier;

	private Vector3 lastHitPosition;

	/// <summary>
	/// Counts down every frame in Update; a value at or below zero means no hit is inside the combo
	/// window, and it starts at -1.
	/// </summary>
	public float timeLeftInCombo;
	public float lastHitTime;
	private GameObject lastHitEnemy;
	/// <summary>
	/// Number of hits in a row on the same enemy beyond the first; it stops the combo count from
	/// growing when one enemy is hit repeatedly.
	/// </summary>
	private int consecutiveSameEnemyHits;


	private ShotController shotController;

	private Color scoreLabelInitialColor = new Color(1.0f,1.0f,1.0f,1.0f);
	private GameObject currScoreLabel;
	private int currComboScore;

	/// <summary>
	/// Combo length, kept as a float although it only takes whole values; EndCombo resets it to 1,
	/// not 0, and it is compared with the integer maximum and concatenated into a sound name.
	/// </summary>
	private float consecutiveShots;



	void Awake () {
		score = 0;
		currComboScore = 0;
		multiplier = 1;
		timeLeftInCombo = -1;
		consecutiveSameEnemyHits = 0;
	}


	void Start () {
		Messenger<GameObject, GameObject, float>.AddListener("ENEMY_HIT", OnEnemyHit);
		Messenger<GameObject>.AddListener("KNIGHT_THROWN", OnKnightThrown);

		shotController = GameObject.Find("ShotController").GetComponent<ShotController>();
	}


	void OnDestroy () {
		Messenger<GameObject, GameObject, float>.RemoveListener("ENEMY_HIT", OnEnemyHit);
		Messenger<GameObject>.RemoveListener ("KNIGHT_THROWN", OnKnightThrown);
	}


	void Update () {
		timeLeftInCombo -= Time.deltaTime;
		// Requiring more than one counted shot means a single hit whose window lapses leaves the
		// label and multiplier alone, and since EndCombo sets the count back to 1 this does not
		// fire again every frame.
		if (timeLeftInCombo < 0 && consecutiveShots > 1) {
			EndCombo();
		}
	}



	/// <summary>
	/// Resets the multiplier and combo total, then shrinks and fades the label over 0.4 s after a
	/// 0.2 s delay and destroys it after 1 s; clearing the reference makes the next hit create a
	/// fresh label.
	/// </summary>
	private void EndCombo () {

		multiplier = 1.0f;
		currComboScore = 0;
		consecutiveShots = 1.0f;
		if (currScoreLabel != null) {
			HOTween.To(currScoreLabel.transform, .4f,
				new TweenParms().Prop("localScale", new Vector3(0,0,0)).Delay(.2f).Ease(EaseType.EaseInBack));
			
			tk2dTextMesh mesh = currScoreLabel.GetComponent<BasicTextLabel>().FrontText;
			HOTween.To(mesh, .4f,
				new TweenParms().Prop ("color", new Color(mesh.color.r, mesh.color.g, mesh.color.b, 0)).Delay(.2f).OnUpdate(CommitTextMesh, mesh));
			
			GameObject.Destroy(currScoreLabel, 1);
			currScoreLabel = null;
		}
	}



	/// <summary>
	/// Only counts hits made by a knight that is not a multi-shot extra, and only while the level
	/// is running.
	/// </summary>
	public void OnEnemyHit(GameObject enemy, GameObject hittingObject, float damage) {

		if (LevelManager.State != LevelState.Running) {
			return;
		}

		if (hittingObject.tag == "Knight" && hittingObject.GetComponent<Knight>().isMultiShotKnight == false) {

			// when machine gun is on, dont show score label and dont gain a multiplier
			float score_multiplier = shotController.machineGunActive ? 1.0f : multiplier;
			
			// The score is rounded down to a multiple of BASE_SCORE: with multiplier 2.56 and
			// damage 1, raw is 25.6, so 10 * floor(2.56) = 20 points.
			float rawScoreAmount = BASE_SCORE * score_multiplier * damage;
			int actualScoreAmount = BASE_SCORE * Mathf.FloorToInt(rawScoreAmount / BASE_SCORE);
			
			// During machine-gun mode or in the "tutorial_00" level the hit still scores below,
			// but gets no label, no multiplier growth and no combo counting.
			if(shotController.machineGunActive == false && LevelManager.current.levelName != "tutorial_00")
			{
				int offsetDir = UnityEngine.Random.Range(0,1f) < .5 ? -1 : 1;
				Vector3 scoreLabelPosition = enemy.transform.position + new Vector3(offsetDir * .3f, 1.0f, 0);

				float maxMult = 8.0f;
				float mult = DKMathUtils.TransformToNormalRange(Mathf.Min(score_multiplier, maxMult), 1.0f, maxMult);
				mult = Mathf.Pow(mult, 2.0f);
				float size = DKMathUtils.TransformFromNormalRange(mult, 0.8f, 1.7f);

				// The blue channel falls from 1 to 0 as the combo reaches 8 shots, moving the text
				// from white toward yellow; at 4 shots blue is 0.5, and Lerp clamps beyond 8.
				Color color = new Color(1, 1, Mathf.Lerp(1f, 0f, (consecutiveShots / 8f)), scoreLabelInitialColor.a);

				// A hit more than 10 units sideways from the previous hit counts as an airtime hit
				// and earns 1000 extra points plus a bounce label.
				float dist = Mathf.Abs(lastHitPosition.x - enemy.transform.position.x);
				bool isAirtimeHit = dist > 10;
				
				if (consecutiveShots > 0 && isAirtimeHit) {
					bool isSpiffyHit = false;
					if(isAirtimeHit || isSpiffyHit) {

						actualScoreAmount += 1000;
						string labelToShow = isAirtimeHit ? "Airtime!" : "SPIFFY!";
						Utils.BounceInGameText(labelToShow, scoreLabelPosition + new Vector3(0,.5f,0), 1.5f, .2f, Color.yellow, new Color(1,1,1,1));
					}
				}
				
				float extraTime = 0;
				// One label object is reused for the whole combo and created only when none is
				// alive.
				if (currScoreLabel == null) {
					currScoreLabel = Instantiate(Resources.Load("UI/ScoreLabel")) as GameObject;
					currScoreLabel.transform.position = scoreLabelPosition;
				}
				tk2dTextMesh tempMesh = currScoreLabel.GetComponent<BasicTextLabel>().FrontText;
				tk2dTextMesh backMesh = currScoreLabel.GetComponent<BasicTextLabel>().BackText;
				int labelTweenId = currScoreLabel.GetInstanceID();

				// Tweens from the previous hit are tagged with the label's instance id; if they
				// are still running they are killed, and the label eases back to its start pose
				// over 0.3 s, with the new tweens below delayed by that time.
				if (HOTween.IsTweening(labelTweenId)) {
					HOTween.Kill(labelTweenId);
					tempMesh = currScoreLabel.GetComponent<BasicTextLabel>().FrontText;
					backMesh = currScoreLabel.GetComponent<BasicTextLabel>().BackText;
					extraTime = 0.3f;

					HOTween.To(currScoreLabel.transform, extraTime, new TweenParms().Prop("position",scoreLabelPosition)
					           .Ease(EaseType.EaseOutSine)).intId = labelTweenId;
					
					HOTween.To(currScoreLabel.transform, extraTime, new TweenParms().Prop("localScale",new Vector3(.5f*size,.5f*size,0))
					           .Ease(EaseType.EaseOutBack)).intId = labelTweenId;
					
					HOTween.To(currScoreLabel.transform, extraTime, new TweenParms().Prop("rotation",Vector3.zero)
					           .Ease(EaseType.EaseOutSine)).intId = labelTweenId;
					
					HOTween.To(tempMesh, extraTime, new TweenParms().Prop("color",color).Delay(.3f).OnUpdate(CommitTextMesh, tempMesh)).intId = labelTweenId;
					HOTween.To(backMesh, extraTime, new TweenParms().Prop("color", new Color(0, 0, 0, 1)).Delay(.3f).OnUpdate(CommitTextMesh, backMesh)).intId = labelTweenId;
					
					HOTween.To(backMesh.transform, extraTime, new TweenParms().Prop ("localPosition", new Vector3(-.06f, .06f, 0))
					           .Ease (EaseType.EaseOutSine).Delay (.3f)).intId = labelTweenId;
					
				} else {
					// With no tweens running, the label is snapped straight to its start pose:
					// zero width, upright, front text in the initial color and the back text black
					// and offset.
					currScoreLabel.transform.position = scoreLabelPosition;
					currScoreLabel.transform.localScale = new Vector3(0,.5f*size,1);
					currScoreLabel.transform.rotation = Quaternion.AngleAxis (0.0f, new Vector3(0,0,1));
					tempMesh.color = scoreLabelInitialColor;
					tempMesh.Commit();
					backMesh.color = new Color(0,0,0,1);
					backMesh.Commit();
					backMesh.transform.localPosition = new Vector3(-.06f, .06f, 0);
				}
				var localScoreLabel = currScoreLabel;
				
				currComboScore += actualScoreAmount;
				localScoreLabel.GetComponent<BasicTextLabel>().UpdateText(string.Format("{0}", currComboScore));
				
				HOTween.To(localScoreLabel.transform, 1, new TweenParms().Prop("position", scoreLabelPosition + new Vector3(offsetDir * .4f, 1.3f, 0))
				           .Ease(EaseType.EaseOutSine).Delay(extraTime)).intId = labelTweenId;
				
				HOTween.To(localScoreLabel.transform, .4f, new TweenParms().Prop("localScale",new Vector3(size,size,0))
				           .Ease(EaseType.EaseOutBack, DKMathUtils.TransformFromNormalRange(mult, HOTween.defEaseOvershootOrAmplitude*4f, 3f*HOTween.defEaseOvershootOrAmplitude)).Delay(extraTime)).intId = labelTweenId;
				
				HOTween.To(localScoreLabel.transform, ComboHitInterval, new TweenParms().Prop("rotation",new Vector3(0,0,offsetDir * -20))
				           .Ease(EaseType.EaseOutSine).Delay(extraTime)).intId = labelTweenId;
				
				

				// The multiplier grows by 1.6 per labelled hit and is capped at 68; 1.6^9 is about
				// 68.7, so the ninth hit reaches the cap.
				multiplier *= MULTIPLIER_RATE;
				multiplier = Mathf.Clamp(multiplier, 0, 68);
				
				lastHitPosition = enemy.transform.position;
				lastHitTime = Time.time;
				// The count starts at 0 for a new enemy, so from the fourth hit in a row on one
				// enemy the combo no longer grows.
				if (lastHitEnemy == enemy) {
					consecutiveSameEnemyHits++;
				}
				else
				{
					consecutiveSameEnemyHits = 0;
				}
				
				// A hit only lengthens the combo if it lands while the window from the previous
				// hit is still open.
				if(timeLeftInCombo > 0)
				{
					if(lastHitEnemy != enemy || consecutiveSameEnemyHits < 3)
					{
						consecutiveShots++;
					}
				}

				// because there are so few max projectiles with Combozaur
				// we should increase the combo window
				if(LevelManager.current.levelIndex == GlobalSettings.gameConfig.GetInt("combozaurUnlockLevelIndex"))
				{
					timeLeftInCombo = 1.2f;
				} else {
					timeLeftInCombo = ComboHitInterval;
				}
				
				lastHitEnemy = enemy;
			}
			// Added whether or not the label branch ran, so machine-gun and tutorial hits still
			// score at the base multiplier.
			score += actualScoreAmount;
			
			// limit to max six shots in combo in the first combo level where player can unlock combozaur
			int maxShotsInCombo = GlobalSettings.gameConfig.GetInt("maxShotsInCombo");
			if(LevelManager.current.levelIndex == GlobalSettings.gameConfig.GetInt("combozaurUnlockLevelIndex"))
			{
				maxShotsInCombo = 6;
			}
			
			// once max combo is reached, update score again and reset combo
			bool isMaxComboReached = consecutiveShots == maxShotsInCombo
				&& LevelManager.current.levelIndex >= GlobalSettings.gameConfig.GetInt("combozaurUnlockLevelIndex")
					&& (LevelManager.current.properties.levelType == LevelProperties.LevelType.Score
					    || LevelManager.current.properties.levelType == LevelProperties.LevelType.Maze
					    || LevelManager.current.properties.levelType == LevelProperties.LevelType.LimitedAmmo);
			
			// The maximum length is compared exactly, so it triggers only on the hit that brings
			// the count to that value, and only for Score, Maze and LimitedAmmo levels at or after
			// the unlock level index.
			if(isMaxComboReached)
			{
				MaxComboReached(hittingObject);
			}

			if(!isMaxComboReached)
			{
				// The impact sound rises through numbered variants with combo length; beyond 10
				// shots variant 9 is played with its second argument increased by 0.1 per shot.
				if (consecutiveShots == 0) {
					SoundManager.PlayEffect("impact_pinball1", 1.0f, 0, 1);
				} else if (consecutiveShots <= 10) {
					SoundManager.PlayEffect("impact_pinball" + consecutiveShots, 1.0f, 0, 1);
				} else {
					SoundManager.PlayEffect("impact_pinball9", 1.0f+.1f*consecutiveShots, 0, 1);
				}
			}
		}
	}



	/// <summary>
	/// Announces the max combo, adds the configured bonus to score, shows the bonus label and ends
	/// the combo. In Maze levels it also launches projectiles, plays an explosion and shakes the
	/// camera.
	/// </summary>
	void MaxComboReached (GameObject knight) {
		Messenger.Broadcast("MAX_COMBO_REACHED");

		if(LevelManager.current.properties.levelType == LevelProperties.LevelType.Maze)
		{
			float baseAngle = 2.7f;
			int numBonusProjectiles = 6;
			// The six projectiles fan out from the knight: the angle starts at 2.7 rad and drops
			// by 0.41 each time down to 0.65 rad, so the first flies left and the last right, each
			// spinning against its sideways push.
			for (int i = 0; i < numBonusProjectiles; i++) {
				GameObject bonusProjectile = Instantiate(Resources.Load ("Actors/ComboProjectile")) as GameObject;
				bonusProjectile.transform.position = new Vector3(knight.transform.position.x, knight.transform.position.y, -1);
				Vector3 forceDir = new Vector3(UnityEngine.Random.Range(250,350) * Mathf.Cos(baseAngle), UnityEngine.Random.Range(500,750) * Mathf.Sin (baseAngle), 0 );
				bonusProjectile.rigidbody2D.AddForce (forceDir);
				bonusProjectile.rigidbody2D.angularVelocity = UnityEngine.Random.Range(100,200) * (forceDir.x > 0 ? -1 : 1);
				bonusProjectile.rigidbody2D.angularDrag = 3;
				bonusProjectile.transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg * baseAngle);
				baseAngle -= 2.46f/numBonusProjectiles;
			}


			GameObject explosionParticles = Instantiate(Resources.Load("Particles/ComboExplosion")) as GameObject;
			explosionParticles.transform.position = knight.transform.position;
			Utils.PlayParticleSystem(explosionParticles.GetComponent<ParticleSystem>());
			Destroy(explosionParticles, 2);
			
			SoundManager.PlayEffect("max_combo", 1.0f, 0, .9f);
			SoundManager.PlayEffect("explosion");
			LevelManager.current.ShakeCamera(.8f);
		}

		int comboBonusScore = GlobalSettings.gameConfig.GetInt("combozaurScoreBonus");
		score += comboBonusScore;
			
		// show labels
		if(LevelManager.current.properties.levelType == LevelProperties.LevelType.Maze)
		{
			Utils.BounceInGameText("FIREBALLS\nFIESTA!", new Vector3(knight.transform.position.x,knight.transform.position.y), 2.5f, .5f, new Color(1.0f, .2f, 0.0f), new Color(1.0f,1.0f,0.0f));
		}
		Utils.BounceInGameText2("+" + comboBonusScore, new Vector3(knight.transform.position.x,knight.transform.position.y + 2f), 1.0f, 1.0f, Color.yellow);

		EndCombo();
	}



	/// <summary>
	/// OnUpdate callback for color tweens; parms[0] is the text mesh passed with the tween, and
	/// Commit is called so each tweened color actually appears on the tk2d mesh.
	/// </summary>
	void CommitTextMesh (TweenEvent data) {
		tk2dTextMesh mesh = (data.parms as object[])[0] as tk2dTextMesh;
		mesh.Commit();
	}



	
	/// <summary>
	/// A new throw always closes any running combo.
	/// </summary>
	public void OnKnightThrown(GameObject knight) {
		EndCombo();
		lastHitTime = -1;
	}

}

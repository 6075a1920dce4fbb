/*
 * Turns pointer input into launcher shots each frame while enabled and the level is running. In
 * machine-gun mode, holding the button fires a cannonball every 12 frames. Otherwise a press arms
 * the shot, and a trajectory preview follows the pointer while a shot is allowed. Release computes
 * a ballistic velocity and starts the ShootKnight coroutines. Knight counts come from
 * "KNIGHT_DESTROYED" and "KNIGHT_BURNT" messages, and powerup messages set the multi-shot and
 * machine-gun amounts. Other code reads machineGunActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotController : MonoBehaviour {

	public LineRenderer trajectoryRenderer;
	private bool mouseDown = false;

	private FarseerPhysics.Dynamics.Body tempKnightBody;

	int knightsOnScreen = 0;
	float userTouchDownTime = 0;
	float lastShotTime = 0;
	float lastKnightDestroyedTime = 0;
	int multiShotsLeft = 0;
	float machineGunTimeLeft = 0;
	int machineGunCooldown = 0;

	Vector3 lastMousePos;
	float knightCollisionRadius;
	/// <summary>
	/// Loaded once from the knight prefab; zero means not yet computed. The radius is reduced to
	/// 98% so the preview's edge rays graze slightly inside the real collider.
	/// </summary>
	private float KnightCollisionRadius {
		get {
			if (knightCollisionRadius == 0) {
				knightCollisionRadius = 0.98f * (Resources.Load ("Actors/Knight") as GameObject).GetComponent<CircleCollider2D>().radius;
			}
			return knightCollisionRadius;
		}
	}

	private King king;

	
	void Awake () {
	}
	
	
	void Start () {

		knightsOnScreen = 0;
		machineGunTimeLeft = 0;
		shotEnabled = true;
		
		Messenger<GameObject>.AddListener("KNIGHT_DESTROYED", OnKnightDestroyed);
		Messenger<GameObject>.AddListener ("KNIGHT_BURNT", OnKnightBurned);
		Messenger.AddListener("MULTI_SHOTS_COLLECTED", OnMultiShotsCollected);
		Messenger.AddListener("MACHINE_GUN_COLLECTED", OnMachineGunCollected);

		king = GameObject.Find("CastleContainer/Castle/King").GetComponent<King>();

		if(LevelManager.current.properties.levelType != LevelProperties.LevelType.Simon)
		{
			king.LoadKnight();
		}
	}

	void OnDestroy () {
		Messenger<GameObject>.RemoveListener("KNIGHT_DESTROYED", OnKnightDestroyed);
		Messenger<GameObject>.RemoveListener("KNIGHT_BURNT", OnKnightBurned);
		Messenger.RemoveListener("MULTI_SHOTS_COLLECTED", OnMultiShotsCollected);
		Messenger.RemoveListener("MACHINE_GUN_COLLECTED", OnMachineGunCollected);
	}



	/// <summary>
	/// Follows the component's enabled state; Disable also clears the press and hides the preview,
	/// so a button released after re-enabling does not fire.
	/// </summary>
	private bool isEnabled = false;
	void OnEnable () {
		Enable ();
	}

	void OnDisable () {
		Disable ();
	}


	public void Enable () {
		isEnabled = true;
	}

	public void Disable () {
		isEnabled = false;
		mouseDown = false;
		trajectoryRenderer.enabled = false;
	}



	void Update () {

		if (!isEnabled || LevelManager.State != LevelState.Running) {

			return;
		}


		if (machineGunActive) {


			machineGunTimeLeft -= Time.deltaTime;
			// The cooldown is counted in frames and keeps falling while the button is up, so the
			// first press after a pause fires at once.
			machineGunCooldown--;

			if (Input.GetMouseButton(0) && machineGunCooldown <= 0) {
				machineGunCooldown = 12;
				ShootCannonball ();
			}

		}
		else {

		
			Vector3 mousePosInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (Input.GetMouseButtonDown(0)) {
				mouseDown = true; 
			}
			
			bool mouseIsInDashTutorialState = false;
			if (mouseDown == true) {
				GameObject mostRecentKnight = GameObject.FindGameObjectWithTag("Knight");
				if (mostRecentKnight != null && LevelManager.current.dashTutorial == null && LevelManager.current.properties.levelType == LevelProperties.LevelType.Maze) {
					// In Maze levels with no dash tutorial, aiming more than 6 units from a knight
					// and over 2 units above it, or more than 12 units away and above y = 11,
					// allows a new shot while knights are still flying.
					if ((mostRecentKnight.transform.position - mousePosInWorld).magnitude > 6.0f && mousePosInWorld.y - mostRecentKnight.transform.position.y > 2) {
						mouseIsInDashTutorialState = true;
					} else if ((mostRecentKnight.transform.position - mousePosInWorld).magnitude > 12f && mousePosInWorld.y > 11) {
						mouseIsInDashTutorialState = true;
					}
				}
			}
			
			
			if (shotEnabled == false) {
	
				float minTimeBetweenShots = LevelManager.current.properties.levelType == LevelProperties.LevelType.LimitedAmmo ? .45f : .15f;
				// Re-evaluated only while disabled; once true it stays true until a release. For
				// example, in a LimitedAmmo level with no knights on screen, a shot is allowed
				// 0.45 s after the last knight was removed and 1 s after the last throw.
				shotEnabled = (knightsOnScreen == 0 || mouseIsInDashTutorialState) && ((Time.time - lastKnightDestroyedTime) > minTimeBetweenShots && (Time.time - lastShotTime) > 1) && Time.timeSinceLevelLoad > .1f;
			}
			
			if (shotEnabled) {
				// Called every frame while a shot is allowed.
				king.LoadKnight();	
			}
			
			if (mouseDown == true && Input.GetMouseButtonUp(0)) {
				mouseDown = false;
				if (shotEnabled) {
					king.ThrowKnight();
					lastShotTime = Time.time;
					Vector2 shotVelocity = VelocityForShot(new Vector2(mousePosInWorld.x, mousePosInWorld.y));
					StartCoroutine(ShootKnight(shotVelocity));
					if (multiShotsLeft > 0) {
						multiShotsLeft--;
						// Multi-shot adds two extra knights with horizontal speed 3 lower and 3
						// higher, using one charge per throw.
						StartCoroutine(ShootKnight(new Vector2(shotVelocity.x - 3f, shotVelocity.y), true));
						StartCoroutine(ShootKnight(new Vector2(shotVelocity.x + 3f, shotVelocity.y), true));
					} 
					
				}
				// Any release disarms the shot, even one that did not fire.
				shotEnabled = false;
			}
			if (mouseDown == true && shotEnabled) {
				trajectoryRenderer.enabled = true; 
				SimulatePath();
				king.FaceDirection(mousePosInWorld.x < 0 ? "left" : "right");
			} else {
				trajectoryRenderer.enabled = false;
			}
		
		}
	}
	
	
	
	/// <summary>
	/// Only a knight whose isAlive is true lowers the count here; the count never goes below zero.
	/// </summary>
	void OnKnightDestroyed (GameObject knight) {
		if (knight.GetComponent<Knight>().isAlive) {
			lastKnightDestroyedTime = Time.time;
			knightsOnScreen--;
			knightsOnScreen = Mathf.Max(knightsOnScreen, 0);
		}
	}
	void OnKnightBurned (GameObject knight) {
		knightsOnScreen--;
		knightsOnScreen = Mathf.Max(knightsOnScreen, 0);
		// Setting the time half a second ahead adds 0.5 s to the usual wait before the next shot.
		lastKnightDestroyedTime = Time.time + 0.5f;
	}
	
	void LoadKnight(){
		if (isEnabled) {
			king.LoadKnight();	
		}
	}
	
	void OnMultiShotsCollected () {
		multiShotsLeft = StoreManager.GetItemCurrentLevelData("multiShotsPowerup")["amount"].Int;
	}
	void OnMachineGunCollected () {
		machineGunTimeLeft = StoreManager.GetItemCurrentLevelData("machineGunPowerup")["duration"].Number;
	}
	
	
	/// <summary>
	/// Returns a launch velocity whose arc passes through the target. The apex is 0.5 units above
	/// the launcher, or 0.01 above the target if the target is higher. The vertical speed reaches
	/// that apex, and the time is the later root of y = vy*t + g*t^2/2, so the arc meets the target
	/// on its way down. With g = -10 and a target 4 right at launcher height: vy = 3.16, t = 0.632,
	/// vx = 6.32.
	/// </summary>
	Vector2 VelocityForShot (Vector2 targetPosition) {
		
		float dist_x = targetPosition.x - transform.position.x;
		float dist_y = targetPosition.y - transform.position.y;
		
		float dist_apex_y = .5f;
		if (dist_apex_y < dist_y) {
			dist_apex_y = dist_y + 0.01f;
		}		
		
		float grav_y = Physics2D.gravity.y;
		
		float velocity_y = -1 * grav_y * Mathf.Sqrt(-2 * dist_apex_y / grav_y);
		
		float discriminant = Mathf.Pow(velocity_y, 2) + 2 * grav_y * dist_y;
		
		// Because the apex is kept above the target, this stays positive in normal use; if not, a
		// zero velocity is returned.
		if (discriminant < 0) {
			Debug.LogError("determinant < 0");
			return new Vector2(0, 0);
		}
		
		float time_1 = (-velocity_y + Mathf.Sqrt(discriminant)) / grav_y;
		float time_2 = (-velocity_y - Mathf.Sqrt(discriminant)) / grav_y;
		
		float time_to_target = Mathf.Max(time_1, time_2);
		
		float velocity_x = dist_x / time_to_target;
		
		return new Vector2(velocity_x, velocity_y);
		
	}	
	
	IEnumerator ShootKnight (Vector2 shotVelocity, bool multiShotKnight = false) {

		// Counted before the delay, so shots stay disabled while the knight is still waiting to
		// spawn.
		knightsOnScreen++;

		GameObject[] knights = GameObject.FindGameObjectsWithTag("Knight");
		// Knights already in flight lose their dash, auto-hit and explode behaviours and become
		// triggers.
		for (int i = 0; i < knights.Length; i++) {
			KnightDash dash = knights[i].GetComponent<KnightDash>();
			if (dash != null) {
				dash.enabled = false;
			}
			KnightAutoHit autohit = knights[i].GetComponent<KnightAutoHit>();
			if (autohit != null) {
				autohit.enabled = false;
			}
			KnightExplode explode = knights[i].GetComponent<KnightExplode>();
			if (explode != null) {
				explode.enabled = false;
			}
			
			knights[i].collider2D.isTrigger = true;
		}

		yield return new WaitForSeconds(0.3f);
		
		GameObject knight = Instantiate(Resources.Load ("Actors/Knight")) as GameObject;
		knight.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		knight.rigidbody2D.velocity = shotVelocity;

		if (multiShotKnight) {

			knight.GetComponent<Knight> ().isMultiShotKnight = true;
		}

		// Extra multi-shot knights are flagged so scoring ignores them, and they send no throw
		// message, so they neither end a combo nor count as a new throw.
		if (!multiShotKnight) {
			Messenger<GameObject>.Broadcast("KNIGHT_THROWN", knight);
		}

	}

	Vector3 GetCannonballShotForce()
	{
		Vector3 touchPoint = Input.mousePosition;
		touchPoint = Camera.main.ScreenToWorldPoint( touchPoint )	;
		Vector3 forceDir = touchPoint - transform.position;
		forceDir.Normalize();
		// Fixed-strength force toward the pointer, whatever its distance.
		forceDir *= 1400;

		return forceDir;
	}

	void ShootCannonball () {

		Vector3 forceDir = GetCannonballShotForce ();

		GameObject cannonball = Instantiate(Resources.Load ("Actors/Cannonball")) as GameObject;
		cannonball.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
		cannonball.rigidbody2D.AddForce (forceDir);

	}

	void SimulatePath()
	{
		Vector3 mousePosInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Skips recomputing when the pointer has not moved, leaving the previous line on the
		// renderer.
		if ((lastMousePos - mousePosInWorld).sqrMagnitude == 0) {
			return;
		}
		lastMousePos = mousePosInWorld;
		Vector2 shotVelocity = VelocityForShot(new Vector2(mousePosInWorld.x, mousePosInWorld.y));

		Vector2 currPos = new Vector2 (transform.position.x, transform.position.y);
		
		vertices.Clear (); verticesLeft.Clear (); verticesRight.Clear ();
		vertices.Add(currPos);
		// Steps the shot forward at 1/60 s, updating velocity before position, until it leaves the
		// screen width or reaches 100 points.
		while (currPos.x > -0.5f * tk2dCamera.Instance.ScreenExtents.width && currPos.x < 0.5f * tk2dCamera.Instance.ScreenExtents.width && vertices.Count < 100) {
			// find expected next point
			Vector2 oldPos = currPos;
			shotVelocity = shotVelocity + (Physics2D.gravity * (1f / 60f));
			currPos = currPos + (shotVelocity * (1f / 60f));

			Vector2 currDir = currPos - oldPos;
			// Signed angle of the step from +x; adding and subtracting 90 degrees gives the two
			// sides at knight-radius distance.
			float rot = Mathf.Sign(currDir.y) * Vector2.Angle(Vector2.right, currDir);

			float xrot = Mathf.Deg2Rad * (rot - 90);
			// adjust for knight collision radius
			Vector2 offseta = oldPos + (KnightCollisionRadius * new Vector2(Mathf.Cos(xrot), Mathf.Sin(xrot)));
			xrot = Mathf.Deg2Rad * (rot + 90);
			Vector2 offsetb = oldPos + (KnightCollisionRadius * new Vector2(Mathf.Cos(xrot), Mathf.Sin(xrot)));

			verticesLeft.Add (offseta);
			verticesRight.Add (offsetb);

			// raycast between controlled points based off of their actual shape
			RaycastHit2D leftHit = Physics2D.Raycast(offseta, currDir, currDir.magnitude, 1 << LayerMask.NameToLayer("Enemies"));
			// The first step whose edge ray meets the Enemies layer ends the line before that
			// step's point is added.
			if (leftHit) {
				// hit an enemy is our set range
				break;
			}
			RaycastHit2D rightHit = Physics2D.Raycast(offsetb, currDir, currDir.magnitude, 1 << LayerMask.NameToLayer("Enemies"));
			if (rightHit) {
				// hit an enemy is our set range
				break;
			}
			
			vertices.Add (currPos);
		}

		trajectoryRenderer.SetVertexCount (vertices.Count);
		for (int i = 0; i < vertices.Count; i++) {
			trajectoryRenderer.SetPosition(i, new Vector3(vertices[i].x, vertices[i].y, 1));
		}
	}

	/// <summary>
	/// Reused on each preview and cleared at the start of SimulatePath.
	/// </summary>
	private List<Vector2> vertices = new List<Vector2> ();
	private List<Vector2> verticesLeft = new List<Vector2> ();
	private List<Vector2> verticesRight = new List<Vector2> ();



	private bool shotEnabled;

	public bool machineGunActive { 
		get {
			// The timer only runs down in Update while the level is running and shooting is
			// enabled.
			return machineGunTimeLeft > 0;
		}
	}
}

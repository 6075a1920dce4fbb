using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using Random = UnityEngine.Random;

/// <summary>
/// Base of the enemy loaders. Holds the definitions still to spawn and spawns each one once its
/// spawnTime (seconds from startTimeStamp) has come. A freeze pauses the spawning, and the clock
/// moves on by the length of the freeze.
/// </summary>
public class EnemyLoader : MonoBehaviour {
	public float startTimeStamp;
	public bool isPaused;
	public List<EnemyDef> enemies = new List<EnemyDef>();
	public List<EnemyDef.EnemyTypes> enemyTypes = new List<EnemyDef.EnemyTypes>();

	private float pauseStartTime;
	private float pauseEndTime;

	#region Init
	public virtual void Init() {
		startTimeStamp = Time.time;

		Messenger.AddListener("FREEZE_STARTED", OnFreezeStarted);
	}

	public virtual void OnDestroy() {
		Messenger.RemoveListener("FREEZE_STARTED", OnFreezeStarted);
	}
	#endregion

	#region Enemies
	public virtual void InitEnemies() {
	}

	public virtual void Update() {
		if (isPaused) {
			if (Time.time < pauseEndTime)
				return;

			// The definitions spawn as late as the freeze held them back.
			startTimeStamp += pauseEndTime - pauseStartTime;
			isPaused = false;
		}

		// Every definition that is due spawns, several in one frame if needed.
		for (int i = 0; i < enemies.Count; ) {
			if (Time.time - startTimeStamp >= enemies[i].spawnTime) {
				EnemyDef enemyDef = enemies[i];
				enemies.RemoveAt(i);
				Spawn(enemyDef);
			} else {
				++i;
			}
		}
	}

	private void Spawn(EnemyDef enemyDef) {
		GameObject enemy = Instantiate(Resources.Load("Enemies/" + enemyDef.type)) as GameObject;
		// SpawningLoader knows its spawner by this name.
		enemy.name = enemyDef.name;
		enemy.transform.position = enemyDef.transform.position;

		// The art faces left, so facing right is a negative x scale.
		bool faceRight = enemyDef.autoFlipX ? enemyDef.transform.position.x < 0 : enemyDef.flipX;
		Vector3 scale = enemyDef.transform.localScale;
		if (faceRight)
			scale.x = -scale.x;
		enemy.transform.localScale = scale;

		HittableEnemy hittable = enemy.GetComponent<HittableEnemy>();
		hittable.health = DifficultyManager.FactorEnemyHealth(enemyDef.health);
		hittable.incoming = enemyDef.incoming;
		hittable.incomingStartHeight = enemyDef.incomingStartHeight;
		hittable.incomingStartSpeed = enemyDef.incomingStartSpeed;
		hittable.incomingStopHeight = enemyDef.incomingStopHeight;
		hittable.incomingStopSpeed = enemyDef.incomingStopSpeed;
		hittable.flyingUp = enemyDef.flyingUp;
		if (enemyDef.flyingUp)
			hittable.upSpeed = DifficultyManager.FactorUpwardsVelocity(Random.Range(enemyDef.upMinSpeed, enemyDef.upMaxSpeed));

		if (enemyDef.flyingSideways) {
			FlyingSideways sideways = enemy.AddComponent<FlyingSideways>();
			sideways.sineBased = enemyDef.sidewaysSineBased;
			sideways.speed = enemyDef.sidewaysSineBasedSpeed;
			sideways.progress = enemyDef.sidewaysSineBasedProgress;
			sideways.maxDistance = enemyDef.sidewaysMaxDistance;
			sideways.startDirection = enemyDef.sidewaysStartDirection;
			sideways.waitDuration = enemyDef.sidewaysWaitDuration;
		}

		if (enemyDef.roaming) {
			// Every enemy prefab carries its Roaming tuning, switched off until a definition asks for it.
			Roaming roaming = enemy.GetComponent<Roaming>();
			roaming.initialDelay = enemyDef.roamingInitalDelay;
			roaming.enabled = true;
		}

		Destroy(enemyDef.gameObject);
	}

	public EnemyDef.EnemyTypes GetEnemyType() {
		return enemyTypes[Random.Range(0, enemyTypes.Count)];
	}

	public void AddEnemy(EnemyDef enemyDef) {
		enemies.Add(enemyDef);
	}

	public void InsertEnemyAtHead(EnemyDef enemyDef) {
		enemies.Insert(0, enemyDef);
	}

	public void CreateDefFromTemplate(EnemyDef enemyDef, EnemyDefTemplate template) {
		if (template.health != null)
			enemyDef.health = (int)template.health;
		enemyDef.flyingUp = template.flyingUp;
		enemyDef.upMinSpeed = template.upMinSpeed;
		enemyDef.upMaxSpeed = template.upMaxSpeed;
	}
	#endregion

	#region Events
	private void OnFreezeStarted() {
		// A freeze during a freeze makes it last longer; it still started when the first one did.
		if (!isPaused)
			pauseStartTime = Time.time;
		isPaused = true;
		pauseEndTime = Time.time + StoreManager.GetItemCurrentLevelData(Upgrades.FREEZE_POWERUP)["duration"].Number;
	}
	#endregion

	#region JSON
	public virtual JSONObject ToJson() {
		JSONObject json = new JSONObject();

		json["type"] = GetType().Name;

		JSONArray types = new JSONArray();
		foreach (EnemyDef.EnemyTypes type in enemyTypes)
			types.Add(type.ToString());
		json["enemyTypes"] = types;

		// One template per child named "<Type>Template".
		JSONObject templates = new JSONObject();
		foreach (Transform child in transform) {
			EnemyDefTemplate template = child.GetComponent<EnemyDefTemplate>();
			if (template != null)
				templates[child.name.Substring(0, child.name.Length - "Template".Length)] = template.ToJson();
		}
		json["templates"] = templates;

		return json;
	}

	public virtual void FromJson(JSONObject loaderJson) {
		// The same type may be listed more than once to come up more often.
		JSONArray types = loaderJson["enemyTypes"].Array;
		for (int i = 0; i < types.Length; ++i)
			enemyTypes.Add((EnemyDef.EnemyTypes)Enum.Parse(typeof(EnemyDef.EnemyTypes), types[i].Str));

		// The loaders look a template up as transform.FindChild(type + "Template").
		JSONObject templates = loaderJson["templates"].Obj;
		foreach (string typeName in Enum.GetNames(typeof(EnemyDef.EnemyTypes))) {
			if (templates.ContainsKey(typeName)) {
				GameObject templateObject = new GameObject(typeName + "Template");
				templateObject.transform.parent = transform;
				templateObject.AddComponent<EnemyDefTemplate>().FromJson(templates[typeName].Obj);
			}
		}
	}
	#endregion
}

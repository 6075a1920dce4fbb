/*
 * Runs a level loader whose one placed enemy acts as a spawner that keeps adding smaller roaming
 * enemies of the same type at a fixed point. Init schedules the first spawn and subscribes to kill
 * broadcasts, and InitEnemies names the spawner with a fresh id. Update then emits enemies on a
 * random timer until a kill broadcast names the spawner. Settings round-trip through ToJson and
 * FromJson under matching keys.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

public class SpawningLoader : EnemyLoader {
	public EnemyDef.EnemyTypes enemyType;
	
	// properties of the spawner
	public Vector2 spawnerPosition;
	public Vector2 spawnerVelocity;
	
	// properties of the spawned target
	public Vector2 spawnedPosition;
	public float spawnMinInterval;
	public float spawnMaxInterval;
	
	/// <summary>
	/// Game time of the next spawn, advanced from its own previous value so the spacing does not
	/// drift.
	/// </summary>
	private float nextSpawn;
	private String spawnerName;
	
	public override void Init() {
		base.Init();
		nextSpawn = Time.time + UnityEngine.Random.Range(spawnMinInterval, spawnMaxInterval);
		Messenger<GameObject>.AddListener("ENEMY_KILLED", OnEnemyKilled);
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		Messenger<GameObject>.RemoveListener("ENEMY_KILLED", OnEnemyKilled);
	}
	
	private void OnEnemyKilled(GameObject enemy) {
		Debug.Log(spawnerName + "," + enemy.name);
		// Only the spawner's own death stops spawning, because a disabled component no longer gets
		// Update from Unity.
		if (enemy.name.Equals(spawnerName)) {
			this.enabled = false;
		}
	}
	
	public override void InitEnemies() {
		base.InitEnemies();
		// A generated id as the name lets OnEnemyKilled pick out this exact object among kill
		// broadcasts.
		spawnerName = LevelManager.current.GenerateId().ToString();
		GameObject enemyGameObject = new GameObject();
		EnemyDef enemy = (EnemyDef)enemyGameObject.AddComponent(typeof(EnemyDef));
		enemyGameObject.transform.parent = base.transform;
		enemy.name = spawnerName;
		enemy.health = 10;
		enemy.transform.position = new Vector3(spawnerPosition.x, spawnerPosition.y);
		enemy.transform.localScale = new Vector3(2, 2);
		enemy.type = enemyType;
		AddEnemy(enemy);
	}
	
	public override void Update () {
		base.Update();
		if (isPaused) {
			// A freeze holds the next spawn back by as long as it lasts.
			nextSpawn += Time.deltaTime;
			return;
		}
		if (Time.time > nextSpawn) {
			// Adding to the old deadline rather than Time.time keeps the schedule: with a deadline
			// of 5.0 seen at 5.03 and a range of 1 to 3, the next deadline falls between 6.0 and
			// 8.0.
			nextSpawn = nextSpawn + UnityEngine.Random.Range(spawnMinInterval, spawnMaxInterval);
			//create new enemy
			GameObject enemyGameObject = new GameObject();
			EnemyDef enemy = (EnemyDef) enemyGameObject.AddComponent(typeof(EnemyDef));
			enemy.transform.position = new Vector3(spawnedPosition.x, spawnedPosition.y);
			enemy.transform.localScale = new Vector3(0.7f, 0.7f);
			enemy.type = enemyType;
			InsertEnemyAtHead(enemy);
			enemy.roaming = true;
			enemy.roamingInitalDelay = UnityEngine.Random.Range(1f, 2f);
			Messenger.Broadcast("ENEMY_ADDED");
		}
	}
	
	public override JSONObject ToJson() {
		JSONObject json = base.ToJson();
		json.Add("spawnerPosition", Utils.VectorToJsonArray(spawnerPosition));
		json.Add("spawnerVelocity", Utils.VectorToJsonArray(spawnerVelocity));
		json.Add("spawnedPosition", Utils.VectorToJsonArray(spawnedPosition));
		json.Add("spawnMaxInterval", spawnMaxInterval);
		json.Add("spawnMinInterval", spawnMinInterval);
		json.Add("enemyType", enemyType.ToString());
		return json;
	}
	
	public override void FromJson(JSONObject loaderJson) {
		base.FromJson(loaderJson);
		// Enum.Parse expects the name that ToJson wrote and throws on any unknown name.
		enemyType = (EnemyDef.EnemyTypes) Enum.Parse(typeof(EnemyDef.EnemyTypes), loaderJson["enemyType"].Str);
		spawnerPosition = Utils.JsonArrayToVector2(loaderJson["spawnerPosition"].Array);
		spawnerVelocity = Utils.JsonArrayToVector2(loaderJson["spawnerVelocity"].Array);
		spawnedPosition = Utils.JsonArrayToVector2(loaderJson["spawnedPosition"].Array);
		spawnMaxInterval = loaderJson["spawnMaxInterval"].Number;
		spawnMinInterval = loaderJson["spawnMinInterval"].Number;
	}
}

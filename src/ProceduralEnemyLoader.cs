/*
 * Fills a level with randomly generated enemy definitions from startTime up to endTime. Each one
 * gets a random type, a random x position and a spawn interval whose bounds move from the start
 * values to the end values as the level progresses. Each definition is a child GameObject that
 * copies its settings from a sibling template object. ToJson and FromJson save and load the tuning
 * values on top of the base loader's data.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class ProceduralEnemyLoader : EnemyLoader
{
	public float startTime;
	public float endTime;
	public float minPosX;
	public float maxPosX;
	public float startMinSpawnInterval;
	public float startMaxSpawnInterval;
	public float endMinSpawnInterval;
	public float endMaxSpawnInterval;
	public float startMinUpSpeed;
	public float startMaxUpSpeed;
	public float endMinUpSpeed;
	public float endMaxUpSpeed;

	public override void InitEnemies()
	{
		base.InitEnemies();
		var spawnTime = startTime;

		// With both minimum intervals at zero, the method logs an error and returns without
		// creating any enemies.
		if (startMinSpawnInterval == 0 && endMinSpawnInterval == 0)
		{
			Debug.LogError("Set min/max spawn intervals in the level properties");
			return;
		}

		// spawnTime advances before it is assigned, so the first enemy spawns one interval after
		// startTime. The last enemy can fall past endTime because the check happens before the
		// step.
		while (spawnTime < endTime)
		{
			var type = GetEnemyType();
			var name = type.ToString();
			var enemyDefGO = new GameObject("EnemyDef " + name) { transform = { parent = gameObject.transform } };
			var enemyDef = enemyDefGO.AddComponent<EnemyDef>();
			enemyDef.type = type;
			AddEnemy(enemyDef);
			// Each enemy type needs a child object named after the type followed by "Template";
			// its values are copied by CreateDefFromTemplate.
			var template = transform.FindChild(name + "Template").GetComponent<EnemyDefTemplate>();

			// Both bounds are computed by DKMathUtils.TransformToRange from spawnTime's place
			// between startTime and endTime.
			spawnTime += Random.Range(
					DKMathUtils.TransformToRange(spawnTime, startTime, endTime, startMinSpawnInterval,
							endMinSpawnInterval),
					DKMathUtils.TransformToRange(spawnTime, startTime, endTime, startMaxSpawnInterval,
							endMaxSpawnInterval));
			enemyDef.spawnTime = spawnTime;
			enemyDef.flipX = false;
			enemyDef.autoFlipX = true;

			enemyDef.transform.position = new Vector3(Random.Range(minPosX, maxPosX), -2f);
			// Health falls back to 1 when the template leaves it unset.
			enemyDef.health = (int)(template.health ?? 1);

			CreateDefFromTemplate(enemyDef, template);
		}
	}

	public override JSONObject ToJson()
	{
		var json = base.ToJson();
		json["startTime"] = startTime;
		json["endTime"] = endTime;
		json["minPosX"] = minPosX;
		json["maxPosX"] = maxPosX;
		json["startMinSpawnInterval"] = startMinSpawnInterval;
		json["startMaxSpawnInterval"] = startMaxSpawnInterval;
		json["endMinSpawnInterval"] = endMinSpawnInterval;
		json["endMaxSpawnInterval"] = endMaxSpawnInterval;
		json["startMinUpSpeed"] = startMinUpSpeed;
		json["startMaxUpSpeed"] = startMaxUpSpeed;
		json["endMinUpSpeed"] = endMinUpSpeed;
		json["endMaxUpSpeed"] = endMaxUpSpeed;
		return json;
	}

	public override void FromJson(JSONObject loaderJson)
	{
		base.FromJson(loaderJson);

		// A missing startTime keeps the current field value. Missing endTime, minPosX and maxPosX
		// fall back to 20, -8 and 8.
		if (loaderJson.ContainsKey("startTime")) startTime = loaderJson.GetNumber("startTime");
		if (loaderJson.ContainsKey("endTime")) endTime = loaderJson.GetNumber("endTime");
		else endTime = 20;

		if (loaderJson.ContainsKey("minPosX")) minPosX = loaderJson.GetNumber("minPosX");
		else minPosX = -8f;

		if (loaderJson.ContainsKey("maxPosX")) maxPosX = loaderJson.GetNumber("maxPosX");
		else maxPosX = 8f;

		// Interval and speed keys are read whether present or not, unlike the keys above.
		startMinSpawnInterval = loaderJson.GetNumber("startMinSpawnInterval");
		startMaxSpawnInterval = loaderJson.GetNumber("startMaxSpawnInterval");
		endMinSpawnInterval = loaderJson.GetNumber("endMinSpawnInterval");
		endMaxSpawnInterval = loaderJson.GetNumber("endMaxSpawnInterval");
		startMinUpSpeed = loaderJson.GetNumber("startMinUpSpeed");
		startMaxUpSpeed = loaderJson.GetNumber("startMaxUpSpeed");
		endMinUpSpeed = loaderJson.GetNumber("endMinUpSpeed");
		endMaxUpSpeed = loaderJson.GetNumber("endMaxUpSpeed");
	}
}

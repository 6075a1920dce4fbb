/*
 * Builds a row of enemies that rise from below the screen, each stopping at its own height and
 * then flying up. Positions are spread evenly between the min and max X, and spawn times are
 * staggered by 0.2 s. ToJson and FromJson carry the same ten settings, so a row can be saved and
 * restored.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class RowFormationLoader : EnemyLoader {
    public float spawnTime;
    public EnemyDef.EnemyTypes enemyType;
    public EnemyDef.Direction direction;
    public int count;
    public float minPosX;
    public float maxPosX;
    public float minPosY;
    public float maxPosY;
    public float incomingSpeed;
    public float upVelocity;

    public override void InitEnemies() {
        base.InitEnemies();

        // Gap between neighbours. For example, minPosX -6, maxPosX 6 and count 5 place them 3
        // units apart. A row of one has no gap to divide.
        float deltaX = (maxPosX - minPosX) / Mathf.Max(1, count - 1);
        // Stop heights step the same way; with minPosY 2, maxPosY 6 and count 3, the stop heights
        // set below are 6, 4 and 2.
        float deltaY = (maxPosY - minPosY) / Mathf.Max(1, count - 1);

        for (int i = 0; i < count; ++i) {
            GameObject enemy = new GameObject();
            EnemyDef enemyDef = enemy.AddComponent<EnemyDef>();
            // Facing right, the row is laid out from maxPosX downward, so the first enemy spawned
            // is the rightmost.
            float posX = direction == EnemyDef.Direction.Right ? maxPosX - i * deltaX : minPosX + i * deltaX;
            // Every enemy starts at minPosY or -2, whichever is lower, so none starts above -2.
            enemyDef.transform.position = new Vector3(posX, Mathf.Min(minPosY, -2.0f));

            AddEnemy(enemyDef);

            enemyDef.autoFlipX = false;
            enemyDef.flipX = (direction == EnemyDef.Direction.Right);
            enemyDef.type = enemyType;
            // Enemies appear one at a time, 0.2 s apart, starting at spawnTime.
            enemyDef.spawnTime = spawnTime + i * 0.2f;
            enemyDef.incoming = true;
            enemyDef.incomingStartHeight = enemyDef.transform.position.y;
            enemyDef.incomingStartSpeed = incomingSpeed;
            enemyDef.incomingStopHeight = maxPosY - i * deltaY;
            enemyDef.incomingStopSpeed = upVelocity;
            enemyDef.flyingUp = true;
            enemyDef.upMinSpeed = 1.0f;
            enemyDef.upMaxSpeed = 1.0f;
        }
    }

    #region JSON
    public override JSONObject ToJson() {
        JSONObject json = base.ToJson();

        json["spawnTime"] = spawnTime;
        // Enums are stored by name, and FromJson parses the name back.
        json["enemyType"] = enemyType.ToString();
        json["direction"] = direction.ToString();
        json["count"] = count;
        json["minPosX"] = minPosX;
        json["maxPosX"] = maxPosX;
        json["minPosY"] = minPosY;
        json["maxPosY"] = maxPosY;
        json["incomingSpeed"] = incomingSpeed;
        json["upVelocity"] = upVelocity;

        return json;
    }

    public override void FromJson(JSONObject loaderJson) {
        base.FromJson(loaderJson);

        spawnTime = loaderJson["spawnTime"].Number;
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not in
        // the enum.
        enemyType = (EnemyDef.EnemyTypes)Enum.Parse(typeof(EnemyDef.EnemyTypes), loaderJson["enemyType"].Str);
        direction = (EnemyDef.Direction)Enum.Parse(typeof(EnemyDef.Direction), loaderJson["direction"].Str);
        count = loaderJson["count"].Int;
        minPosX = loaderJson["minPosX"].Number;
        maxPosX = loaderJson["maxPosX"].Number;
        minPosY = loaderJson["minPosY"].Number;
        maxPosY = loaderJson["maxPosY"].Number;
        incomingSpeed = loaderJson["incomingSpeed"].Number;
        upVelocity = loaderJson["upVelocity"].Number;
    }
    #endregion
}

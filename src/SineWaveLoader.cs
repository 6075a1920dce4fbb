/*
 * Builds a vertical column of enemies that swing sideways along a sine path. Each is stacked below
 * the previous one and given a phase offset, so the column moves as a staggered wave. Each enemy
 * is built from a child template for its type.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class SineWaveLoader : EnemyLoader {
    public int count;
    public float speed;
    public float spacing;
    public float distance;
    public FlyingSideways.StartDirection direction;

    #region Enemies
    public override void InitEnemies() {
        base.InitEnemies();

        for (int i = 0; i < count; ++i) {
            EnemyDef.EnemyTypes nextType = GetEnemyType();
            string nextTypeStr = nextType.ToString();

            GameObject enemy = new GameObject("EnemyDef " + nextTypeStr);
            enemy.transform.parent = gameObject.transform;
            EnemyDef enemyDef = enemy.AddComponent<EnemyDef>();
            enemyDef.type = nextType;

            AddEnemy(enemyDef);
            // FindChild returns null when no child named after the type plus Template exists, and
            // GetComponent then throws.
            EnemyDefTemplate template = transform.FindChild(nextTypeStr + "Template").GetComponent<EnemyDefTemplate>();
            CreateDefFromTemplate(enemyDef, template);

            // Stacks downward from the loader's own position, 2.2 units per enemy.
            enemyDef.transform.position = new Vector3(transform.position.x, transform.position.y - 2.2f * i);
            enemyDef.flyingSideways = true;
            enemyDef.sidewaysSineBased = true;
            enemyDef.sidewaysSineBasedSpeed = speed;
            if (direction == FlyingSideways.StartDirection.Right) {
                // Offsets are centred on the middle index. With count 5 and spacing 0.5, Right
                // gives 1.0, 0.5, 0, -0.5 and -1.0; the other direction reverses the signs.
                enemyDef.sidewaysSineBasedProgress = (Mathf.Floor(count / 2f) - i) * spacing;
            } else {
                enemyDef.sidewaysSineBasedProgress = (i - Mathf.Floor(count / 2f)) * spacing;
            }
            enemyDef.sidewaysMaxDistance = distance;
            enemyDef.sidewaysStartDirection = direction;
            enemyDef.sidewaysWaitDuration = 0.0f;
        }
    }
    #endregion

    #region JSON
    public override JSONObject ToJson() {
        JSONObject json = base.ToJson();

        json["speed"] = speed;
        json["count"] = count;
        json["spacing"] = spacing;
        json["distance"] = distance;
        // Always written, though FromJson treats it as optional.
        json["direction"] = direction.ToString();

        return json;
    }

    public override void FromJson(JSONObject loaderJson) {
        base.FromJson(loaderJson);

        speed = loaderJson["speed"].Number;
        count = loaderJson["count"].Int;
        spacing = loaderJson["spacing"].Number;
        distance = loaderJson["distance"].Number;

        // Data without a direction keeps the field's current value.
        if (loaderJson.ContainsKey("direction")) {
            direction = (FlyingSideways.StartDirection)Enum.Parse(typeof(FlyingSideways.StartDirection), loaderJson["direction"].Str);
        }
    }
    #endregion
}

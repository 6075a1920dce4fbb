/*
 * Keeps a steady stream of enemies. At start it queues maxEnemies with short staggered delays, and
 * every ENEMY_KILLED broadcast queues one replacement 1 to 2 s later. Each enemy is built from a
 * child template matching its type and flies in from below to a random height.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class ScoreBasedLoader : EnemyLoader {
    public int maxEnemies;
    private int currEnemies;

    #region Init
    public override void Init() {
        base.Init();

        Messenger<GameObject>.AddListener("ENEMY_KILLED", OnEnemyKilled);
    }

    public override void OnDestroy() {
        base.OnDestroy();

        // Unsubscribes so that a destroyed loader no longer receives kill messages.
        Messenger<GameObject>.RemoveListener("ENEMY_KILLED", OnEnemyKilled);
    }
    #endregion

    #region Enemies
    public override void InitEnemies() {
        base.InitEnemies();

        float delay = 0;

        for (int i = 0; i < maxEnemies; ++i) {
            CreateEnemy(delay);
            // Delays grow by 0.2 to 0.5 s each, for example 0, 0.3 and 0.7 for three enemies.
            delay += UnityEngine.Random.Range(0.2f, 0.5f);
        }
    }
    #endregion

    #region Data Setup
    private void CreateEnemy(float delay) {
        ++currEnemies;

        EnemyDef.EnemyTypes nextType = GetEnemyType();
        string nextTypeStr = nextType.ToString();

        GameObject enemy = new GameObject("EnemyDef " + nextTypeStr);
        enemy.transform.parent = gameObject.transform;
        EnemyDef enemyDef = enemy.AddComponent<EnemyDef>();
        enemyDef.type = nextType;

        enemyDef.flipX = false;
        enemyDef.autoFlipX = true;
        // Offset from startTimeStamp, so the delay counts from the current time.
        enemyDef.spawnTime = Time.time - startTimeStamp + delay;

        AddEnemy(enemyDef);

        // FindChild returns null when no child named after the type plus Template exists, and
        // GetComponent then throws.
        EnemyDefTemplate template = transform.FindChild(nextTypeStr + "Template").GetComponent<EnemyDefTemplate>();
        CreateDefFromTemplate(enemyDef, template);

        // With the integer Range overload, x is -7..6.
        float posX = UnityEngine.Random.Range(-7, 7);
        enemyDef.transform.position = new Vector3(posX, -2);

        enemyDef.incoming = true;
        enemyDef.incomingStartHeight = -2;
        // With the integer Range overload, stop heights are 2 to 9.
        enemyDef.incomingStopHeight = 2 + UnityEngine.Random.Range(0, 8);
        enemyDef.incomingStartSpeed = 15;
        enemyDef.incomingStopSpeed = 1;
        JSONValue health = template.health;
        // A template without health gives 1.
        enemyDef.health = (health != null ? (int)health.Number : 1);
    }
    #endregion
    
    #region Events
    private void OnEnemyKilled(GameObject enemy) {
        --currEnemies;

        CreateEnemy(UnityEngine.Random.Range(1.0f, 2.0f));
    }
    #endregion

    #region JSON
    public override JSONObject ToJson() {
        JSONObject json = base.ToJson();

        json["maxEnemies"] = maxEnemies;

        return json;
    }

    public override void FromJson(JSONObject loaderJson) {
        base.FromJson(loaderJson);

        maxEnemies = loaderJson["maxEnemies"].Int;
    }
    #endregion
}

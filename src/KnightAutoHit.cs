/*
 * Makes a knight react to contact: touching anything with a solid collider swings its sword, and a
 * hittable target also takes damage. Entering a trigger that is hittable only swings the sword.
 * Damage comes from store upgrade data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class KnightAutoHit : KnightBehavior, IHitting {

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (enabled && knight.isAlive)
		{
			(gameObject.GetComponent<Knight>()).SwingSword();

			IHittable hittable = (IHittable) collision.gameObject.GetComponent(typeof(IHittable));
			if (hittable != null)
			{
				// Damage is rolled separately for each collision, so repeated hits on one target
				// can deal different amounts.
				hittable.TakeDamage(damage: GetDamage(hittable), damager: gameObject, hitInfo: collision);
			}
		}
	}


	void OnTriggerEnter2D (Collider2D collision)
	{
		if (enabled && knight.isAlive)
		{
			// Trigger contacts never deal damage; they only start the swing animation.
			IHittable hittable = (IHittable) collision.gameObject.GetComponent(typeof(IHittable));
			if (hittable != null)
			{
				(gameObject.GetComponent<Knight>()).SwingSword();
			}
		}
	}

	public float GetDamage(IHittable hittable)
	{
		// The global setting overrides all upgrade data and the multi-shot factor, giving a flat
		// 15.
		if (GlobalSettings.constantSwordDamage)
		{
			return 15;
		}

		JSONObject item;
		if (LevelManager.current.properties.levelType == LevelProperties.LevelType.Procedural)
		{
			// Procedural levels always use the upgrade's level-0 data rather than the player's
			// current level.
			item = StoreManager.GetItemLevelData(Upgrades.KNIGHT_HIT_DAMAGE, 0);
		}
		else
		{
			item = StoreManager.GetItemCurrentLevelData(Upgrades.KNIGHT_HIT_DAMAGE);
		}
		var damage = Random.Range(item.GetNumber("minDamage"), item.GetNumber("maxDamage"));

		if (GetComponent<Knight>().isMultiShotKnight)
		{
			var itemLevelData = StoreManager.GetItemCurrentLevelData(Upgrades.MULTI_SHOTS_POWERUP);
			// Multi-shot knights scale the rolled damage, e.g. a roll of 10 with damageFactor 0.5
			// gives 5.
			damage *= itemLevelData.GetNumber("damageFactor");
		}

		return damage;
	}

	protected override bool CanAttack()
	{
		return true;
	}

	protected override void StartAttack()
	{}
}

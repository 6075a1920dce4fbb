using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The settings one enemy type gets in a loader. It sits on the loader's child "<Type>Template" and
/// CreateDefFromTemplate copies it onto each definition of that type.
/// </summary>
public class EnemyDefTemplate : MonoBehaviour {
	// Null when the template gives no health; the loaders then use 1.
	public JSONValue health;
	public bool flyingUp;
	public float upMinSpeed;
	public float upMaxSpeed;

	#region JSON
	public JSONObject ToJson() {
		JSONObject json = new JSONObject();

		if (health != null)
			json["health"] = health;
		json["flyingUp"] = flyingUp;
		json["upMinSpeed"] = upMinSpeed;
		json["upMaxSpeed"] = upMaxSpeed;

		return json;
	}

	// Missing keys give no health, false and 0.
	public void FromJson(JSONObject json) {
		health = json["health"];
		flyingUp = json.GetBoolean("flyingUp");
		upMinSpeed = json.GetNumber("upMinSpeed");
		upMaxSpeed = json.GetNumber("upMaxSpeed");
	}
	#endregion
}

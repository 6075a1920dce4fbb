/// <summary>
/// Anything that deals damage to what it hits.
/// </summary>
public interface IHitting {
	float GetDamage(IHittable hittable);
}

/// <summary>
/// Holds the string keys for powerups and knight upgrades. KnightAutoHit passes two of them to
/// StoreManager to look up damage data: the knight hit damage key and the multi-shot powerup key.
/// </summary>
public class Upgrades {
  public const string COINS_POWERUP = "coinsPowerup";
  public const string BOMBARD_POWERUP = "bombardPowerup";
  public const string FREEZE_POWERUP = "freezePowerup";
  public const string EXTRA_SHOTS_POWERUP = "extraShotsPowerup";
  public const string MULTI_SHOTS_POWERUP = "multiShotsPowerup";
  public const string MACHINE_GUN_POWERUP = "machineGunPowerup";

  public const string KNIGHT_HIT_DAMAGE = "knightHitDamage";
  public const string KNIGHT_DASH_SPEED = "knightDashSpeed";
  public const string KNIGHT_BOUNCE_FACTOR = "knightBounceFactor";
  public const string KNIGHT_EXPLOSION_DAMAGE = "knightExplosionDamage";
  public const string CRITICAL_HIT = "criticalHit";
  public const string LIGHTNING_CHAIN = "lightningChain";
}

/// <summary>
/// Tuning numbers for WarriorStats and BattleUtils, read from Resources "StatFactors".
/// </summary>
public class StatFactors
{
	/// <summary>
	/// Every public field is filled by StatFactorsParser through reflection from the JSON key with
	/// the same name, so renaming a field changes the key it reads, and a missing key leaves that
	/// factor at zero.
	/// </summary>
	public float BLOCK_AMOUNT;
	public float CRITICAL_MULTIPLIER;
	public float POINTS_PER_LEVEL;
	public float BASE_HEALTH;
	public float HEALTH_PER_CRG;
	public float BASE_DAMAGE;
	public float DAMAGE_PER_STR;
	public float DAMAGE_PER_WIS;
	public float DAMAGE_VARIANCE;
	public float BASE_DEFENSE;
	public float DEFENSE_PER_CRG;
	public float MIN_DEFENSE;
	public float BLOCK_PER_SKL;
	public float CRITICAL_PER_SKL;
	public float COUNTER_PER_CRG;
	public float BASE_MOVEMENT;
	public float EXPERIENCE_PER_LEVEL;
	public float EXPERIENCE_PER_ENEMY_LEVEL;
	public float REVIVE_GOLD_PER_LEVEL;
}

/*
 * Attributes are fixed at construction from the level and the class. Health, mana, hate and status
 * effects change during battle. Movement, Defense, the chances and both damage values are
 * recomputed on every read or call, so an entry added to StatusEffects counts at once. Callers
 * change health and mana through the clamped setters or ApplyBuff.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WarriorConfig;

/// <summary>
/// A warrior's battle stats. The class's base points grow with the level and are split over
/// STR, SKL, CRG and WIS by the class weights; the StatFactors turn those into health, damage,
/// defense and chances, scaled by the class multipliers and the active status effects.
/// </summary>
public class WarriorStats
{
	private readonly WarriorClassData _class;
	private readonly StatFactors _factors;
	private readonly Dictionary<WarriorView, int> _hate = new Dictionary<WarriorView, int>();
	private readonly float _strength, _skill, _courage, _wisdom;
	private int _health;
	private int _mana;

	public WarriorStats(WarriorModel model, int level, int experience)
	{
		WarriorName = model.WarriorName;
		Level = level;
		Experience = experience;
		_class = model.ClassAttributes;
		_factors = GameModel.StatFactors;

		AttributeWeights weights = _class.weights;
		// Level 1 uses basePoints alone; for example basePoints 10, POINTS_PER_LEVEL 2 and level 3
		// give 14 points, and weights 2/1/1/0 split them into 7, 3.5, 3.5 and 0.
		float points = _class.basePoints + (level - 1) * _factors.POINTS_PER_LEVEL;
		// With all four weights zero, total is 0 and each attribute becomes NaN.
		float total = weights.STR + weights.SKL + weights.CRG + weights.WIS;
		_strength = points * weights.STR / total;
		_skill = points * weights.SKL / total;
		_courage = points * weights.CRG / total;
		_wisdom = points * weights.WIS / total;

		// Max health depends on courage only; RoundToInt sends halves to the even number, so 100.5
		// gives 100.
		MaxHealth = Mathf.RoundToInt((_factors.BASE_HEALTH + _courage * _factors.HEALTH_PER_CRG) * _class.multipliers.health);
		// A new warrior starts at full health, while mana stays at 0.
		_health = MaxHealth;
		ElementalAttackPatterns = _class.elementalAttackPatterns.Select(data => new ElementalAttackPattern(data)).ToList();
		StatusEffects = new List<StatusEffectValues>();
	}

	public string WarriorName { get; private set; }
	public int Level { get; private set; }
	public int Experience { get; private set; }
	public int MaxHealth { get; private set; }
	/// <summary>
	/// MaxMana is fixed at 1, so Mana is only ever 0 or 1.
	/// </summary>
	public int MaxMana { get { return 1; } }
	public List<ElementalAttackPattern> ElementalAttackPatterns { get; private set; }
	public List<StatusEffectValues> StatusEffects { get; private set; }

	public int Health
	{
		get { return _health; }
		// Overkill stops at 0 and overheal at MaxHealth; for example with MaxHealth 50, setting 45
		// + 20 stores 50.
		set { _health = Mathf.Clamp(value, 0, MaxHealth); }
	}

	public int Mana
	{
		get { return _mana; }
		set { _mana = Mathf.Clamp(value, 0, MaxMana); }
	}

	public int AttackRange { get { return _class.attackRange; } }
	public bool UsesTwoHandedWeapon { get { return _class.twoHanded; } }
	public float HateMultiplier { get { return _class.multipliers.hate; } }
	/// <summary>
	/// The chances are plain products of attribute and factor and are not clamped to 1 here.
	/// </summary>
	public float BlockChance { get { return _skill * _factors.BLOCK_PER_SKL; } }
	public float CriticalChance { get { return _skill * _factors.CRITICAL_PER_SKL; } }
	public float CounterChance { get { return _courage * _factors.COUNTER_PER_CRG; } }

	public int Movement
	{
		// MOVE_UP amounts add tiles before rounding; for example base 3 times 1.5 plus 1 gives
		// 5.5, which rounds to 6.
		get { return Mathf.RoundToInt(_factors.BASE_MOVEMENT * _class.multipliers.movement + EffectAmount(StatusEffect.MOVE_UP)); }
	}

	/// <summary>
	/// The share of incoming physical damage that is taken; none while invincible.
	/// </summary>
	public float Defense
	{
		get
		{
			if (HasEffect(StatusEffect.INVINCIBLE))
			{
				return 0;
			}
			// More courage lowers the share taken, but never below MIN_DEFENSE or above 1.
			// DEFENSE_UP then removes a fraction, so 0.6 with DEFENSE_UP 0.25 gives 0.45.
			float defense = Mathf.Clamp(_factors.BASE_DEFENSE - _courage * _factors.DEFENSE_PER_CRG, _factors.MIN_DEFENSE, 1f);
			return defense * (1 - EffectAmount(StatusEffect.DEFENSE_UP));
		}
	}

	public int CalculatePhysicalDamage()
	{
		float damage = (_factors.BASE_DAMAGE + _strength * _factors.DAMAGE_PER_STR) * _class.multipliers.physicalDamage;
		damage *= 1 + EffectAmount(StatusEffect.ATTACK_UP);
		// The random spread is applied last, so two calls with the same stats can differ.
		return Mathf.RoundToInt(damage * Random.Range(1 - _factors.DAMAGE_VARIANCE, 1 + _factors.DAMAGE_VARIANCE));
	}

	public int CalculateElementalDamage()
	{
		// Level 1 or below gets no level bonus, level 2 gets the level2 multiplier, and any level
		// from 3 up gets the level3 one. Unlike physical damage, there is no random spread.
		float levelMultiplier = Level >= 3 ? _class.multipliers.level3elemental : Level == 2 ? _class.multipliers.level2elemental : 1;
		float damage = (_factors.BASE_DAMAGE + _wisdom * _factors.DAMAGE_PER_WIS) * _class.multipliers.elementalDamage * levelMultiplier;
		return Mathf.RoundToInt(damage * (1 + EffectAmount(StatusEffect.ATTACK_UP)));
	}

	public void UpdateHate(WarriorView attacker, int amount)
	{
		// Hate adds up per attacker; a negative amount lowers it and can take it below zero.
		_hate[attacker] = GetHate(attacker) + amount;
	}

	public int GetHate(WarriorView warrior)
	{
		int hate;
		// A warrior that was never recorded has hate 0.
		return _hate.TryGetValue(warrior, out hate) ? hate : 0;
	}

	public void ApplyBuff(BuffStruct buff)
	{
		Mana += buff.manaPoints;
		// healPercent is a fraction of MaxHealth, so 0.25 of 80 heals 20, and the Health setter
		// then clamps the result.
		Health += Mathf.RoundToInt(MaxHealth * buff.healPercent);
	}

	public bool HasEffect(StatusEffect effect)
	{
		return StatusEffects.Any(values => values.type == effect);
	}

	public float EffectAmount(StatusEffect effect)
	{
		// Amounts from several effects of the same type add up; with none, the sum is 0.
		return StatusEffects.Where(values => values.type == effect).Sum(values => values.amount);
	}

	/// <summary>
	/// Back to full health with no effects, as after a revive.
	/// </summary>
	public void Restore()
	{
		// Level, experience and mana are kept.
		Health = MaxHealth;
		StatusEffects.Clear();
		_hate.Clear();
	}
}

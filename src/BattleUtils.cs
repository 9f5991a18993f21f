using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BattleUtils
{
	public static string BuildEnvironmentPath(string dungeonName)
	{
		return "Prefabs/Environments/" + dungeonName;
	}

	public static void LogBattleEvent(string message)
	{
		SystemModel.EventManager.TriggerEvent(new BattleLoggerEvent(message));
	}

	/// <summary>
	/// Steps between two tiles without diagonals; attack ranges are measured in it.
	/// </summary>
	public static int Distance(GridPos a, GridPos b)
	{
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
	}

	/// <summary>
	/// The experience a warrior needs to go from this level to the next.
	/// </summary>
	public static float CalculateLevelExperienceThreshold(int level)
	{
		return GameModel.StatFactors.EXPERIENCE_PER_LEVEL * level;
	}

	public static int CalculateGoldToRevive()
	{
		return Mathf.RoundToInt(BattleModel.PlayerStats.Sum(stats => stats.Level) * GameModel.StatFactors.REVIVE_GOLD_PER_LEVEL);
	}

	/// <summary>
	/// Shares the experience of every enemy of the battle evenly over the active party and fills
	/// BattleModel.PartyStatsList with each warrior's new level and experience. Without rewards no
	/// window shows them, so they are applied and saved here.
	/// </summary>
	public static void CalculateTotalWarriorExperience()
	{
		List<PartyMember> party = GameModel.PartyModel.ActivePartyMembers;
		float total = BattleModel.Waves.SelectMany(wave => wave.enemies).Sum(enemy => enemy.level * GameModel.StatFactors.EXPERIENCE_PER_ENEMY_LEVEL);
		int share = Mathf.RoundToInt(total / party.Count);
		var partyStats = new List<WarriorStats>();
		foreach (PartyMember member in party)
		{
			WarriorModel model = GameModel.GetWarrior(member.name);
			int level = member.currentLevel;
			int experience = member.experience + share;
			while (level < model.LevelCap && experience >= CalculateLevelExperienceThreshold(level))
			{
				experience -= Mathf.RoundToInt(CalculateLevelExperienceThreshold(level));
				level++;
			}
			if (level >= model.LevelCap)
			{
				experience = 0;
			}
			partyStats.Add(new WarriorStats(model, level, experience));
			if (!BattleModel.HasRewards)
			{
				member.currentLevel = level;
				member.experience = experience;
			}
		}
		BattleModel.PartyStatsList = partyStats;
		if (!BattleModel.HasRewards)
		{
			GameModel.PartyModel.PersistPartyStatuses();
		}
	}

	/// <summary>
	/// Deals damage outside an attack (traps, poison, bombs): the text, then the warrior's hit
	/// animation, or its death when the damage takes its last health.
	/// </summary>
	public static List<ICombatAnimationParams> DamageWarrior(WarriorView warrior, int damage, TextAnimType textType, BattleUIView battleUIView, string animBase)
	{
		var animations = new List<ICombatAnimationParams>();
		if (warrior.Stats.Health == 0)
		{
			return animations;
		}
		if (warrior.Stats.HasEffect(StatusEffect.INVINCIBLE))
		{
			damage = 0;
		}
		warrior.Stats.Health -= damage;
		LogBattleEvent($"--{warrior.name} takes {damage} damage!");
		animations.Add(new TextAnimationParams(warrior, damage.ToString(), textType));
		if (warrior.Stats.Health == 0)
		{
			SystemModel.EventManager.TriggerEvent(new WarriorDefeatedEvent(null, warrior));
			LogBattleEvent($"--{warrior.name} is defeated!");
			animations.Add(new DeathAnimationParams(warrior, SpineAnimationUtils.GetAnimationName(warrior, "ko")));
		}
		else
		{
			animations.Add(new SpineAnimationParams(warrior, SpineAnimationUtils.GetAnimationName(warrior, animBase)));
		}
		return animations;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Status effects live on the warrior's stats for a number of its side's turns. Frozen warriors
/// do not act, poisoned ones take damage each turn; the other effects change stats while they last.
/// </summary>
public class StatusEffectController
{
	private readonly BattleUIView _battleUIView;
	private readonly CombatAnimationController _combatAnimationController;
	private readonly BattleSFX _battleSfx;

	public StatusEffectController(BattleUIView battleUIView, CombatAnimationController combatAnimationController, BattleSFX battleSfx)
	{
		_battleUIView = battleUIView;
		_combatAnimationController = combatAnimationController;
		_battleSfx = battleSfx;
	}

	public void ApplyStatusEffect(StatusEffectValues values, WarriorView warrior)
	{
		warrior.Stats.StatusEffects.RemoveAll(effect => effect.type == values.type);
		warrior.Stats.StatusEffects.Add(new StatusEffectValues { type = values.type, duration = values.duration, amount = values.amount });
		BattleUtils.LogBattleEvent($"-{warrior.name} is {values.type} for {values.duration} turns");
		SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetFrontEndSfxFromName("BUFF"));
		_battleUIView.AnimateSecondaryText(values.type.ToString(), new Color(0.4f, 0.8f, 1f, 1f), warrior.gameObject);
	}

	/// <summary>
	/// Called as the side's turn begins: returns who is frozen this turn, queues poison damage and
	/// counts every effect down.
	/// </summary>
	public List<WarriorView> TickStatusEffects(List<WarriorView> warriors)
	{
		var frozen = new List<WarriorView>();
		var animations = new List<ICombatAnimationParams>();
		foreach (WarriorView warrior in warriors)
		{
			foreach (StatusEffectValues effect in warrior.Stats.StatusEffects)
			{
				if (effect.type == StatusEffect.FROZEN)
				{
					frozen.Add(warrior);
				}
				else if (effect.type == StatusEffect.POISONED)
				{
					animations.AddRange(BattleUtils.DamageWarrior(warrior, Mathf.RoundToInt(effect.amount), TextAnimType.Poison, _battleUIView, "hit"));
				}
				effect.duration--;
			}
			warrior.Stats.StatusEffects.RemoveAll(effect => effect.duration <= 0 || warrior.Stats.Health == 0);
		}
		if (animations.Count > 0)
		{
			SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetFrontEndSfxFromName("POISON"));
			_combatAnimationController.QueueAnimations(animations);
			_combatAnimationController.PlayAnimations(false);
		}
		return frozen;
	}
}

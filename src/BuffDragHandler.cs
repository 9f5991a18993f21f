/*
 * Handles the static drag of a battle buff onto a warrior. StartDraggingBuff records the buff and
 * its start position and highlights valid targets. Update moves a one-tile preview as the pointer
 * crosses living warriors. OnBuffRelease applies the buff or sends it back to its slot. Offensive
 * buffs target enemies, whose colliders are on only during the drag; other buffs target players.
 * Init must run first, because every path uses the grid, UI and controllers it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public static class BuffDragHandler
{
	public static bool IsDragging { get; private set; }

	/// <summary>
	/// Null whenever no drag is active; Update and OnBuffRelease return early in that case.
	/// </summary>
	private static DraggableBuff _selectedBuff;
	/// <summary>
	/// World position the buff started from. It is used to tween the buff back, or to reposition
	/// the remaining buffs once it is used.
	/// </summary>
	private static Vector3 _startPosition;
	private static BattleUIView _battleUIView;
	/// <summary>
	/// Warrior whose tile shows the preview. It is cleared together with the highlights, so the
	/// next hover repaints.
	/// </summary>
	private static WarriorView _buffPreviewTarget;
	private static GridView _gridView;
	private static CombatAnimationController _animationController;
	private static StatusEffectController _statusEffectController;
	private static BattleSFX _battleSfx;
	private static Action ew;
	
	public static void Init(BattleUIView battleUIView, GridView gridView, CombatAnimationController combatAnimationController, StatusEffectController statusEffectController, BattleSFX battleSfx)
	{
		_battleUIView = battleUIView;
		_gridView = gridView;
		_animationController = combatAnimationController;
		_statusEffectController = statusEffectController;
		_battleSfx = battleSfx;
		IsDragging = false;
	}
	
	public static void StartDraggingBuff(DraggableBuff buff)
	{
		_selectedBuff = buff;
		_startPosition = buff.transform.position;
		IsDragging = true;
		HighlightAvailableTargets();
	}
	
	public static void Update(Vector2 currentPoint)
	{
		if(_selectedBuff == null)
		{
			return;
		}
		var newPreviewTarget = GetWarriorAtDropPoint(currentPoint);
		if(newPreviewTarget != null)
		{
			// The tile is repainted only when the target changes, so hovering over one warrior
			// does not redraw every frame.
			if(newPreviewTarget != _buffPreviewTarget)
			{
				ResetAoePreview();
				_buffPreviewTarget = newPreviewTarget;
				var tileType = _selectedBuff.IsOffensiveBuff() ? TileTypeEnum.EnemyAreaOfEffect : TileTypeEnum.PlayerAreaOfEffect;
				_gridView.floorContainerView.HighlightSingleTile(_buffPreviewTarget.CurrentGridPos, tileType);
			}
		}
		else if(_buffPreviewTarget != null)
		{
			// Leaving a target clears its preview and brings back the full set of target
			// highlights.
			ResetAoePreview();
			HighlightAvailableTargets();
		}
	}
	
	public static void OnBuffRelease(Vector2 dropPoint)
	{
		if(_selectedBuff == null)
		{
			return;
		}
		var targetWarrior = GetWarriorAtDropPoint(dropPoint);
		ResetAoePreview();
		// The indicators are hidden before any branch, and only the mana branch turns them back
		// on, for that one warrior.
		_battleUIView.ToggleStatusIndicators(false, null);
		if(targetWarrior == null)
		{
			ResetBuffPosition();
		}
		else
		{
			// Effects are checked in this order: mana, heal, damage, status, then plain stats. The
			// first one found handles the buff.
			if(_selectedBuff.BuffValues.manaPoints > 0)
			{
				// A mana buff dropped on a warrior already at full mana is refused and flies back
				// unspent.
				if(targetWarrior.Stats.Mana == targetWarrior.Stats.MaxMana)
				{
					ResetBuffPosition();
					return;
				}
				ConsumeBuff(targetWarrior, true);
				var manaTargets = new List<WarriorView>();
				manaTargets.Add(targetWarrior);
				_battleUIView.ToggleStatusIndicators(true, manaTargets);
				ResetSelectedBuff();
				return;
			}
			if(HandlesHealBuff(targetWarrior))
			{
				ResetSelectedBuff();
				return;
			}
			if(HandlesDamageBuff(targetWarrior))
			{
				ResetSelectedBuff();
				return;
			}
			if(HandlesStatusBuff(targetWarrior))
			{
				ResetSelectedBuff();
				return;
			}
			// A buff with none of the special effects is still applied through its stat values.
			ConsumeBuff(targetWarrior, true);
			ResetSelectedBuff();
		}
	}

	private static void ResetSelectedBuff()
	{
		_selectedBuff = null;
		IsDragging = false;
		DisableEnemyColliders();
	}
	private static bool HandlesStatusBuff(WarriorView targetWarrior)
	{
		// Every listed status effect is applied to the target, and then the buff is consumed
		// without the power-up animation.
		if(_selectedBuff.BuffValues.statusEffect.Length > 0)
		{
			foreach(var values in _selectedBuff.BuffValues.statusEffect)
			{
				_statusEffectController.ApplyStatusEffect(values, targetWarrior);
			}
			ConsumeBuff(targetWarrior, false);
			return true;
		}
		return false;
	}

	private static bool HandlesDamageBuff(WarriorView targetWarrior)
	{
		if(_selectedBuff.BuffValues.damageAmount > 0)
		{
			// The logged name drops everything from the first '(' on, so "Potion(Clone)" is logged
			// as "Potion".
			SystemModel.EventManager.TriggerEvent(new BattleLoggerEvent(string.Format("Player used {0} on {1}", 
				_selectedBuff.name.Split(new char[] { '(' })[0],
				targetWarrior.name)));
			// This path never calls ConsumeBuff, so ApplyBuff does not run here; the damage amount
			// goes to the spawned effect instead.
			if(_selectedBuff.BuffValues.damageAnimation != null)
			{
				var damageEffect = UnityEngine.Object.Instantiate(_selectedBuff.BuffValues.damageAnimation);
				var damageBehaviour = damageEffect.GetComponent<DamageableBuff>();
				damageBehaviour.Init(_animationController, targetWarrior, _battleUIView, _selectedBuff.BuffValues.damageAmount);
	
				var spineHandler = damageEffect.GetComponent<SpineMecanimEventHandler>();
				spineHandler.SetBattleSFX(_battleSfx);
				// Passing false keeps the effect's local offset, so it sits on the target warrior.
				damageEffect.transform.SetParent(targetWarrior.transform, false);
			}

			_battleUIView.RemoveAndRepositionBuffs(_selectedBuff.gameObject, _startPosition);
			return true;
		}
		return false;
	}

	private static bool HandlesHealBuff(WarriorView targetWarrior)
	{
		if (_selectedBuff.BuffValues.healPercent > 0)
		{
			// The shown number is MaxHealth times healPercent, rounded. For example, 250 max
			// health at 0.2 shows "+50". The stats themselves change through ConsumeBuff.
			var healAmount = string.Format("+{0}", Mathf.RoundToInt(targetWarrior.Stats.MaxHealth * _selectedBuff.BuffValues.healPercent));
			_battleUIView.AnimateDamageText(new TextAnimationParams(targetWarrior, healAmount, TextAnimType.Restored), () =>
			{
			});
			ConsumeBuff(targetWarrior, true);
			return true;
		}
		return false;
	}

	public static void OnTimeUp()
	{
		// If time runs out during a drag, the buff snaps back without being applied.
		if(IsDragging)
		{
			ResetAoePreview();
			ResetBuffPosition();
			_battleUIView.ToggleStatusIndicators(false, null);
		}
	}

	private static WarriorView GetWarriorAtDropPoint(Vector2 dropPoint)
	{
		// Only living warriors on the side the buff targets are tested. The first whose
		// BoxCollider2D bounds contain the point is returned.
		var warriors = _selectedBuff.IsOffensiveBuff() ? BattleModel.Enemies : BattleModel.Players;
		foreach(var warrior in warriors)
		{
			if(warrior.Stats.Health > 0)
			{
				var bounds = warrior.GetComponent<BoxCollider2D>().bounds;
				if(bounds.Contains(dropPoint))
				{
					return warrior;
				}
			}
		}
		return null;
	}

	private static void ResetAoePreview()
	{
		_gridView.floorContainerView.ResetHighlights();
		_buffPreviewTarget = null;
	}

	private static void ConsumeBuff(WarriorView targetWarrior, bool animatePowerUp)
	{
		SystemModel.EventManager.TriggerEvent(new BattleLoggerEvent(string.Format("Player used {0} on {1}", 
			_selectedBuff.name.Split(new char[] { '(' })[0],
			targetWarrior.name)));
		targetWarrior.Stats.ApplyBuff(_selectedBuff.BuffValues);
		// The power-up animation plays only if the animation state's string contains "idle".
		// Afterwards the warrior goes back to a looping idle.
		if(targetWarrior.SkeletonAnimation.state.ToString().Contains("idle") && animatePowerUp)
		{
			targetWarrior.SkeletonAnimation.state.SetAnimation(0, targetWarrior.GetMappedAnimation("special_tell"), false);
			targetWarrior.SkeletonAnimation.state.AddAnimation(0, targetWarrior.GetMappedAnimation("idle"), true, 0);
		}
		// Removal finds the BattleUIView above the buff's parent instead of using the stored view.
		_selectedBuff.transform.parent.GetComponentInParent<BattleUIView>().RemoveAndRepositionBuffs(_selectedBuff.gameObject, _startPosition);
	}

	private static void ResetBuffPosition()
	{
		_selectedBuff.StopDragging();
		// Position and scale both tween back over 0.1 seconds.
		_selectedBuff.transform.DOMove(_startPosition, 0.1f);
		_selectedBuff.transform.DOScale(Vector3.one, 0.1f);
		_selectedBuff = null;
		IsDragging = false;
		DisableEnemyColliders();
	}

	private static void HighlightAvailableTargets()
	{
		List<WarriorView> availableTargets;
		TileTypeEnum highlightType;
		if(_selectedBuff.IsOffensiveBuff())
		{
			availableTargets = BattleModel.Enemies;
			highlightType = TileTypeEnum.TargetHighlight;
			foreach(var enemy in availableTargets)
			{
				// Enemy colliders are switched on only for offensive drags, so
				// GetWarriorAtDropPoint can hit-test them; DisableEnemyColliders turns them off
				// again.
				enemy.GetComponent<BoxCollider2D>().enabled = true;
			}
		}
		else
		{
			availableTargets = BattleModel.Players;
			highlightType = TileTypeEnum.WalkableHighlight;
			// Heal buffs also show status indicators on all players.
			if(_selectedBuff.BuffValues.healPercent > 0f)
			{
				_battleUIView.ToggleStatusIndicators(true, availableTargets);
			}
		}
		foreach(var warriorView in availableTargets)
		{
			// Dead warriors get no highlight, which matches the health check used for drop
			// testing.
			if(warriorView.Stats.Health > 0)
			{
				_gridView.floorContainerView.HighlightSingleTile(warriorView.CurrentGridPos, highlightType);
			}
		}
	}

	private static void DisableEnemyColliders()
	{
		foreach(var enemyView in BattleModel.Enemies)
		{
			enemyView.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}

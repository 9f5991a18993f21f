/*
 * Resolves a warrior's attack on another warrior or on a breakable tile. Health, mana and hate
 * change at once, while a list of animation params records the result and is handed over with a
 * QUEUE_ANIMS combat event. ProcessAttack and ProcessDestructableAttack each start a fresh list in
 * the shared _combatAnimationParams field, so the private attack methods must only run inside one
 * of them. A warrior with mana makes an elemental area attack, and one without makes a regular
 * attack that can lead to one counter attack appended to the same list. Block, critical and
 * counter chances are rolled with UnityEngine.Random.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;
using Event = Spine.Event;
using Random = UnityEngine.Random;
using AnimationState = Spine.AnimationState;

/// <summary>
/// Controls combat encounters between the warriors.  
/// </summary>
public class CombatController
{
	private List<ICombatAnimationParams> _combatAnimationParams;

	public CombatController()
	{
	}

	/// <summary>
	/// Processes combat between the attacker and defender by getting damage values, prompting animations
	/// and broadcasting events as required.
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="defender"></param>
	public void ProcessAttack(WarriorView attacker, WarriorView defender)
	{
		// Every warrior-versus-warrior attack queues a music transition first. The integer form of
		// Random.Range excludes its upper bound, so the number passed is 1, 2 or 3.
		_combatAnimationParams = new List<ICombatAnimationParams>
		                         {
			                         new MusicAnimation("LEVEL_BATTLE", Random.Range(1, 4))
		                         };
		
		// Any mana above zero selects the elemental attack, and ElementalAttack relies on this to
		// index its pattern list with Mana - 1.
		if (attacker.Stats.Mana > 0)
		{
			ElementalAttack(attacker, defender);
		}
		else
		{
			RegularAttack(attacker, defender);
		}
		
		// Nothing has been animated yet; the stats have already changed, and the list only
		// describes how to show the result.
		SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.QUEUE_ANIMS, _combatAnimationParams));
	}

	public void ProcessDestructableAttack(WarriorView warrior, BreakableTileView breakable)
	{
		// No music animation is queued for attacks on breakables.
		_combatAnimationParams = new List<ICombatAnimationParams>();
		AttackDestructable(warrior, breakable);
		SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.QUEUE_ANIMS, _combatAnimationParams));
	}

	/// <summary>
	/// Standard attack from a warrior against a breakable tile
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="breakable"></param>
	private void AttackDestructable(WarriorView attacker, BreakableTileView breakable )
	{
		BattleUtils.LogBattleEvent($"-{attacker.name} uses a regular attack against a breakable");

		UpdateWarriorDirection(attacker, breakable);

		// A breakable always takes exactly one hit, whatever the attacker's stats.
		breakable.PerformHit(1);

		string animationName = SpineAnimationUtils.GetAnimationName(attacker, "attack");

		// The text is empty because a breakable shows no damage number.
		var textAnimationsToPlay = new List<TextAnimationParams>() { CreateTextAnimation(breakable, string.Empty, TextAnimType.Regular) };
		// The target is null, so a SpineAnimation event inside this animation has no second
		// warrior to animate.
		_combatAnimationParams.Add(CreateSpineAnimation(attacker, null, animationName, textAnimationsToPlay));
	}
	
	/// <summary>
	/// Standard attack form two warriors against eachother
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="defender"></param>
	/// <param name="canCounter"></param>
	private void RegularAttack(WarriorView attacker, WarriorView defender, bool canCounter = true)
	{
		BattleUtils.LogBattleEvent($"-{attacker.name} uses a regular attack against {defender.name}");

		// Both warriors are turned to face each other, because the defender may block or counter.
		UpdateWarriorDirection(attacker, defender);
		UpdateWarriorDirection(defender, attacker);

		int damage = attacker.Stats.CalculatePhysicalDamage();
		float defenseMultiplier = CalculateDefenseMultiplier(defender);
		float criticalMultiplier = CalculateCriticalMultiplier(attacker);

		string animationName;
		// For example, damage 10 with defense 0.8 and a critical multiplier of 1.5 gives
		// RoundToInt(12.0) = 12.
		int finalDamage = Mathf.RoundToInt(damage * defenseMultiplier * criticalMultiplier);
		// A block counts only when it changed the multiplier. Defense 0.8 with a block gives a
		// lower value and so true. Defense already 0 stays 0 after the clamp, so that block counts
		// as false.
		bool blocked = defenseMultiplier != defender.Stats.Defense;
		defender.Stats.Health -= finalDamage;
		TextAnimType textType = CalculateTextAnimType(blocked, criticalMultiplier > 1);
		var textAnimationParams = new List<TextAnimationParams>();
		textAnimationParams.Add(CreateTextAnimation(defender, finalDamage.ToString(), textType));

		GroupAnimationParameters attackAnimation = new GroupAnimationParameters();
		animationName = SpineAnimationUtils.GetAnimationName(attacker, "attack");
		attackAnimation.AddAnimation(CreateSpineAnimation(attacker, defender, animationName, textAnimationParams));
		
		BattleUtils.LogBattleEvent($"--{attacker.name} deals {finalDamage} damage!");

		// Hate grows by the attacker's hate multiplier times the damage dealt, rounded to an
		// integer.
		defender.Stats.UpdateHate(attacker, Mathf.RoundToInt(attacker.Stats.HateMultiplier * finalDamage));

		// Only exactly zero health selects the death animation, and a defeated defender cannot
		// counter.
		if (defender.Stats.Health == 0)
		{
			animationName = SpineAnimationUtils.GetAnimationName(defender, "ko");
			attackAnimation.AddAnimation(CreateDeathAnimation(attacker, defender, animationName));
			_combatAnimationParams.Add(attackAnimation);
		}
		else
		{
			// Play animation of defender being hit / blocking and counter attacking
			if (blocked)
			{
				animationName = SpineAnimationUtils.GetAnimationName(defender, "block");
				attackAnimation.AddAnimation(CreateSpineAnimation(defender, attacker, animationName));
                
			}
			else
			{
                // The hit animation is the ranged variant when the attacker's range is above 1.
                animationName = GetHitAnimation(attacker, defender);
				attackAnimation.AddAnimation(CreateSpineAnimation(defender, attacker, animationName));
			}
			_combatAnimationParams.Add(attackAnimation);

			// Counters need three things: this attack is not itself a counter, a successful chance
			// roll, and a defender range at least the attacker's. Because of the first, a counter
			// can never trigger another.
			if (canCounter && Random.value < defender.Stats.CounterChance && defender.Stats.AttackRange >= attacker.Stats.AttackRange)
			{
				BattleUtils.LogBattleEvent($"--{defender.name} counter attacks!");
				// The counter text is queued as its own entry, between the original attack group
				// and the counter's group.
				_combatAnimationParams.Add(CreateTextAnimation(defender, string.Empty, TextAnimType.Counter));
				// The recursive call appends the counter's animations to the same list, after the
				// text entry.
				RegularAttack(defender, attacker, false);
			}
		}
	}

    private string GetHitAnimation(WarriorView attacker, WarriorView defender)
	{
		if (attacker.Stats.AttackRange > 1)
		{
			return SpineAnimationUtils.GetAnimationName(defender, "hit", "ranged");
		}
		return SpineAnimationUtils.GetAnimationName(defender, "hit");
	}

	/// <summary>
	/// Elemental counter version of the combat, called by an attack
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="defender"></param>
	private void ElementalAttack(WarriorView attacker, WarriorView defender)
	{
		BattleUtils.LogBattleEvent($"-{attacker.name} uses an elemental attack!");

		SystemModel.EventManager.TriggerEvent(new TutorialProgressEvent(TutorialProgressType.SPECIAL_USED, attacker.Stats.WarriorName));

		UpdateWarriorDirection(attacker, defender);

		string animationName;
		int damage = attacker.Stats.CalculateElementalDamage();
		// The grid offset from attacker to defender, such as attacker (2,3) and defender (3,3)
		// giving (1,0). It chooses the area pattern and the animation suffix.
		Vector2 direction = new Vector2(defender.CurrentGridPos.x - attacker.CurrentGridPos.x, defender.CurrentGridPos.y - attacker.CurrentGridPos.y);

		// Mana selects the pattern, so mana 1 uses index 0 and mana 3 uses index 2.
		ElementalAttackPattern attackPattern = attacker.Stats.ElementalAttackPatterns[attacker.Stats.Mana - 1];
		List<WarriorView> affectedTargets = GetAOETargets(attacker, attackPattern, direction);
		var textAnimationParams = new List<TextAnimationParams>();

		Transform attackerTransform = attacker.gameObject.transform;
		CameraUtils.ZoomIn(attackerTransform.position);

		foreach (WarriorView warrior in affectedTargets)
		{
			// Every affected warrior shows the same damage number, because elemental damage is
			// rolled once and ignores defense and critical hits.
			textAnimationParams.Add(CreateTextAnimation(warrior, damage.ToString(), TextAnimType.Special));
		}

		GroupAnimationParameters specialAttackAnim = new GroupAnimationParameters();
		specialAttackAnim.AddAnimation(CreateSpineAnimation(attacker, defender, GetSpecialAnimationName(attacker, attackPattern.GetDirectionSuffix(direction)), textAnimationParams));

		// Mana is cleared after the pattern was chosen, so any mana level spends all of it.
		attacker.Stats.Mana = 0;

		foreach (WarriorView warrior in affectedTargets)
		{
			warrior.Stats.Health -= damage;
			BattleUtils.LogBattleEvent($"--{warrior.name} receives {damage} elemental damage!");

			warrior.Stats.UpdateHate(attacker, Mathf.RoundToInt(attacker.Stats.HateMultiplier * damage));

            // Death and hit animation names include the special tag and the attacker's lower-cased
            // name, so each special attack can have its own reactions.
            if (warrior.Stats.Health == 0)
			{
				animationName = SpineAnimationUtils.GetAnimationName(warrior, "ko", "special", attacker.name.ToLower());
				
				specialAttackAnim.AddAnimation(CreateDeathAnimation(attacker, warrior, animationName));
			}
			else
			{
				animationName = SpineAnimationUtils.GetAnimationName(warrior ,"hit", "special" ,attacker.name.ToLower());
						
				specialAttackAnim.AddAnimation(CreateSpineAnimation(warrior, attacker, animationName));
			}
		}
		// If the pattern hit nobody, the group still holds the attacker's special animation.
		_combatAnimationParams.Add(specialAttackAnim);
	}

	/// <summary>
	/// Used to gather all warriors effected by an elemental attack
	/// </summary>
	/// <param name="originCharacter"></param>
	/// <param name="attackPattern"></param>
	/// <param name="direction"></param>
	private List<WarriorView> GetAOETargets(WarriorView originCharacter, ElementalAttackPattern attackPattern, Vector2 direction)
	{
		// The highest valid indices, one less than the column and row counts.
		int boundsX = BattleModel.Columns - 1;
		int boundsY = BattleModel.Rows - 1;
		var affectedTargets = new List<WarriorView>();
		List<Vector2> aoeRelativePositions = attackPattern.GetAoePattern(direction);
		foreach (Vector2 relativePos in aoeRelativePositions)
		{
			// Pattern offsets are relative to the attacker. Origin (1,1) with offset (-2,0) gives
			// x = -1, which the bounds check skips.
			int posX = originCharacter.CurrentGridPos.x + (int)relativePos.x;
			int posY = originCharacter.CurrentGridPos.y + (int)relativePos.y;

			if (posX < 0 || posY < 0 || posX > boundsX || posY > boundsY)
			{
                continue;
			}

			ITileView[][] warriorMatrix = BattleModel.GridController.GetMatrixByType(MatrixType.WARRIOR_MATRIX);
			// The matrix is indexed by row y first, then column x.
			ITileView tileAt = warriorMatrix[posY][posX];
			// Only tiles of the Enemy type are affected, and a warrior reached through several
			// offsets is added once.
			if (tileAt != null && tileAt.TileType == TileTypeEnum.Enemy)
			{
				WarriorView warriorView = warriorMatrix[posY][posX] as WarriorView;
				if (!affectedTargets.Contains(warriorView))
				{
					affectedTargets.Add(warriorView);
				}
			}
		}
		return affectedTargets;
	}

	private TextAnimType CalculateTextAnimType(bool blocked, bool critical)
	{
		// Blocked takes priority, so a blocked critical hit shows as Blocked.
		if (blocked)
			return TextAnimType.Blocked;
		if (critical)
			return TextAnimType.Critical;
		return TextAnimType.Regular;
	}

	/// <summary>
	/// Calculates damage to reduce the damage based on block
	/// </summary>
	/// <param name="defender"></param>
	/// <returns></returns>
	private float CalculateDefenseMultiplier(WarriorView defender)
	{
		float defenseMultiplier = defender.Stats.Defense;
		if (Random.value < defender.Stats.BlockChance)
		{
			BattleUtils.LogBattleEvent($"--{defender.name} blocks the attack!");
			// Defense 0.8 with a block amount of 0.5 gives 0.3, and any result below zero is
			// clamped to 0, which cancels the damage.
			return Mathf.Max(0, defenseMultiplier - GameModel.StatFactors.BLOCK_AMOUNT);
		}
		return defenseMultiplier;
	}

	private float CalculateCriticalMultiplier(WarriorView attacker)
	{
		if (Random.value < attacker.Stats.CriticalChance)
		{
			BattleUtils.LogBattleEvent($"--{attacker.name} scores a critical hit!");
			return GameModel.StatFactors.CRITICAL_MULTIPLIER;
		}
		// A multiplier of 1 leaves damage unchanged when no critical hit is rolled.
		return 1;
	}

	#region Combat Animation Creators

	/// <summary>
	/// Creates the params for a text animation to be played
	/// </summary>
	/// <param name="target"></param>
	/// <param name="text"></param>
	/// <param name="animType"></param>
	/// <returns></returns>
	private TextAnimationParams CreateTextAnimation(object target, string text, TextAnimType animType)
	{
		return new TextAnimationParams(target, text, animType);
	}

	/// <summary>
	/// Creates an parameters to play back a spine animation
	/// </summary>
	/// <param name="warriorToAnimate"></param>
	/// <param name="animatingWarriorsTarget"></param>
	/// <param name="animationName"></param>
	/// <param name="textAnimations"></param>
	/// <returns></returns>
	private ICombatAnimationParams CreateSpineAnimation(WarriorView warriorToAnimate, WarriorView animatingWarriorsTarget, string animationName, List<TextAnimationParams> textAnimations = null)
	{
		SpineAnimationParams spineParams = new SpineAnimationParams(warriorToAnimate, animatingWarriorsTarget ,animationName);
		if (textAnimations != null)
		{
			spineParams.AddTextAnimationParams(textAnimations);
		}
		return spineParams;
	}

	/// <summary>
	/// Creates the params for a death animation
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="defender"></param>
	/// <param name="deathType"></param>
	/// <returns></returns>
	private  ICombatAnimationParams CreateDeathAnimation(WarriorView attacker, WarriorView defender, string deathType)
	{
		// The defeat event fires when these params are built, before any animation has played.
		SystemModel.EventManager.TriggerEvent(new WarriorDefeatedEvent(attacker, defender));
		var deathParams = new DeathAnimationParams(defender, deathType);

		BattleUtils.LogBattleEvent($"--{defender.gameObject.name} is defeated!");
		return deathParams;
	}

	/// <summary>
	/// Updates the warriors direction to face a warriors direction if they have parity between their X axis
	/// </summary>
	/// <param name="warriorToUpdate"></param>
	/// <param name="directionToLook"></param>
	private void UpdateWarriorDirection(WarriorView warriorToUpdate, ITileView directionToLook)
	{
		// Warriors in the same column keep their current facing.
		if (warriorToUpdate.CurrentGridPos.x != directionToLook.CurrentGridPos.x)
		{
            // Only warriors whose class uses the Basic enemy handler are turned.
            bool isBasicEnemy = GameModel.GetWarrior(warriorToUpdate.Stats.WarriorName).ClassAttributes.enemyHandler == EnemyHandler.Basic;
            if(isBasicEnemy)
			{
				 // A warrior at x 4 facing a target at x 2 turns LEFT, and one at x 1 facing x 2
				 // turns RIGHT.
				 bool leftCheck = warriorToUpdate.CurrentGridPos.x > directionToLook.CurrentGridPos.x;
                 warriorToUpdate.WarriorDirection = leftCheck ? WarriorDirection.LEFT : WarriorDirection.RIGHT;
            }
		}
	}

	/// <summary>
	/// Gets the correct animation name based on the suffix passed in
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="suffix"></param>
	/// <returns></returns>
	private string GetSpecialAnimationName(WarriorView attacker, string suffix)
	{
		// The name is built from the attacker's initial skin and the pattern's direction suffix,
		// so each skin and direction can have its own animation.
		return SpineAnimationUtils.GetAnimationName(attacker, "special_execute", attacker.SkeletonAnimation.initialSkinName, suffix);
	}

	#endregion
}

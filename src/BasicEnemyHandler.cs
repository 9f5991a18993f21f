/*
 * Decides and carries out one basic enemy's turn through its targeting and movement components,
 * and Init must run before PerformAction. A living enemy picks a target and attacks it if it is in
 * range. Otherwise it paths towards the target and attacks if it arrives in range. If it has no
 * target or no path, it attacks any player already in range, or else moves to a random spot.
 * PLAY_ANIMS is triggered at the end of every PerformAction, even when the enemy is dead.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler to deal with basic enemies who attack with the basic attack and try to find a player to attack / move towards 
/// </summary>
public class BasicEnemyHandler : IEnemyHandler
{
	private WarriorView _currentTarget;
	private WarriorView _enemy;
	private TargetingAIComponent _targetingComponent;
	private MovementAIComponent _movingComponent;
	private List<WarriorView> _players;

	public BasicEnemyHandler()
	{

	}

	public void Init(WarriorView enemy, GridView gridView)
	{
		_enemy = enemy;
		_targetingComponent = new TargetingAIComponent(BattleModel.GridController, _enemy);
		_movingComponent = new MovementAIComponent(_enemy, _targetingComponent);
	}
	
	/// <summary>
	/// Causes the actions to perform for the enemy for this turn
	/// </summary>
	public void PerformAction(List<WarriorView> players)
	{
		if (_enemy.Stats.Health > 0)
		{
			// Kept in a field because AttackOrMoveToRandomTarget reads the same player list.
			_players = players;
			_currentTarget = _targetingComponent.UpdateTarget(_players);
			if (_currentTarget != null)
			{
				if (_targetingComponent.IsTargetWithinAttackRange(_currentTarget))
				{
					PerformAttack();
				}
				else if (_movingComponent.CanPathTowardsTarget(_currentTarget))
				{
					_movingComponent.MoveTowardsTarget(_currentTarget);
                    
					// An enemy whose health has reached zero by this point does not attack after
					// its move.
					if (_enemy.Stats.Health > 0)
					{
						if (_targetingComponent.IsTargetWithinAttackRange(_currentTarget))
						{
							PerformAttack();
						}
					}
				}
				else
				{
					AttackOrMoveToRandomTarget();
				}
			}
			else
			{
				AttackOrMoveToRandomTarget();
			}
		}
		
		SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
	}

	private void AttackOrMoveToRandomTarget()
	{
		_currentTarget = _targetingComponent.IsAnyoneWithinAttackRange(_players);
		if (_currentTarget != null)
		{
			PerformAttack();
		}
		else
		{
			_movingComponent.MoveToRandomPositionWithinRange();
		}
	}

	private void PerformAttack()
	{
		// The attack is raised as an event aimed at the target's grid position, not performed
		// here.
		SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(_enemy, _currentTarget.CurrentGridPos));
	}
}

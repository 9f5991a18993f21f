/*
 * Moves an enemy for the AI. It can head toward a target along the shortest walkable path to a
 * tile from which the targeting component reports the target in range, or go to a random reachable
 * tile. Moves are raised as MoveWarriorEvents rather than applied here.
 */
using System.Collections.Generic;
using PathFinding;
using UnityEngine;

public class MovementAIComponent
{
	private readonly WarriorView _enemy;
	private readonly TargetingAIComponent _targetingComponent;

	public MovementAIComponent(WarriorView enemy, TargetingAIComponent targetingComponent)
	{
		_enemy = enemy;
		_targetingComponent = targetingComponent;
	}

	public bool CanPathTowardsTarget(WarriorView target)
	{
		return PathTowards(target) != null;
	}

	/// <summary>
	/// Walks as far as the enemy's movement allows along the shortest way to a tile in range.
	/// </summary>
	public void MoveTowardsTarget(WarriorView target)
	{
		// Call this only when CanPathTowardsTarget holds, because a null path would throw on
		// Count.
		List<INode> path = PathTowards(target);
		// Movement caps the steps: a 6-tile path with movement 4 stops at path[3], the fourth
		// tile.
		int steps = Mathf.Min(path.Count, _enemy.Stats.Movement);
		if (steps > 0)
		{
			MoveTo(path[steps - 1].PosX, path[steps - 1].PosY);
		}
	}

	public void MoveToRandomPositionWithinRange()
	{
		List<GridPos> tiles = PathFinder.Reachable(_enemy.CurrentGridPos, _enemy.Stats.Movement, BattleModel.GridController.IsWalkable);
		if (tiles.Count > 0)
		{
			// Random.Range's upper bound is exclusive for ints, so every reachable tile can be
			// picked.
			GridPos pos = tiles[Random.Range(0, tiles.Count)];
			MoveTo(pos.x, pos.y);
		}
	}

	private List<INode> PathTowards(WarriorView target)
	{
		return PathFinder.FindPath(_enemy.CurrentGridPos, pos => _targetingComponent.IsInRange(pos, target), BattleModel.GridController.IsWalkable);
	}

	private void MoveTo(int x, int y)
	{
		SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(_enemy, new GridPos(x, y)));
	}
}

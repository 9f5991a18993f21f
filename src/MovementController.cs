using System.Collections.Generic;
using PathFinding;

public class MovementController
{
	/// <summary>
	/// Moves the warrior in the grid at once and queues the walk; traps on the way are sprung.
	/// </summary>
	public void MoveWarrior(WarriorView warrior, GridPos destination)
	{
		GridController grid = BattleModel.GridController;
		List<INode> path = PathFinder.FindPath(warrior.CurrentGridPos, pos => pos.x == destination.x && pos.y == destination.y, grid.IsWalkable);
		if (path == null || path.Count == 0)
		{
			return;
		}
		grid.MoveTile(MatrixType.WARRIOR_MATRIX, warrior.CurrentGridPos, destination);
		warrior.MoveAlongPath(path);
		var walk = new List<ICombatAnimationParams> { new MoveAnimationParams(warrior, new List<INode>(path)) };
		SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.QUEUE_ANIMS, walk));
		SystemModel.EventManager.TriggerEvent(new TriggerTrapsEvent(warrior, path));
	}
}

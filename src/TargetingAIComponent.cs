using System.Collections.Generic;
using System.Linq;

public class TargetingAIComponent
{
	private readonly GridController _gridController;
	private readonly WarriorView _enemy;

	public TargetingAIComponent(GridController gridController, WarriorView enemy)
	{
		_gridController = gridController;
		_enemy = enemy;
	}

	/// <summary>
	/// The standing warrior who has hurt this enemy most, else the nearest one.
	/// </summary>
	public WarriorView UpdateTarget(List<WarriorView> players)
	{
		return players.Where(player => player.Stats.Health > 0)
			.OrderByDescending(player => _enemy.Stats.GetHate(player))
			.ThenBy(player => BattleUtils.Distance(player.CurrentGridPos, _enemy.CurrentGridPos))
			.FirstOrDefault();
	}

	public bool IsTargetWithinAttackRange(WarriorView target)
	{
		return IsInRange(_enemy.CurrentGridPos, target);
	}

	public WarriorView IsAnyoneWithinAttackRange(List<WarriorView> players)
	{
		return players.FirstOrDefault(player => player.Stats.Health > 0 && IsTargetWithinAttackRange(player));
	}

	/// <summary>
	/// Whether the enemy could hit the target from the given tile; a defeated target has left the grid.
	/// </summary>
	public bool IsInRange(GridPos from, WarriorView target)
	{
		GridPos pos = target.CurrentGridPos;
		return _gridController.GetMatrixByType(MatrixType.WARRIOR_MATRIX)[pos.y][pos.x] as WarriorView == target
			&& BattleUtils.Distance(from, pos) <= _enemy.Stats.AttackRange;
	}
}

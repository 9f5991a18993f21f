using System.Collections.Generic;
using PathFinding;

public class MoveAnimationParams : ICombatAnimationParams
{
	private readonly WarriorView _warrior;

	public MoveAnimationParams(WarriorView warrior, List<INode> path)
	{
		_warrior = warrior;
		Path = path;
	}

	/// <summary>
	/// The tiles still to walk, without the start; the animation consumes it.
	/// </summary>
	public List<INode> Path { get; private set; }

	public object GetTarget()
	{
		return _warrior;
	}

	public CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.MOVE_ANIMATION;
	}
}

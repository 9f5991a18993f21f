/*
 * Bundles several combat animation entries into one GROUP_ANIMATION entry, kept and exposed in the
 * order they are added.
 */
using System.Collections.Generic;

public class GroupAnimationParameters : ICombatAnimationParams
{
	private readonly List<ICombatAnimationParams> _animations = new List<ICombatAnimationParams>();

	public IEnumerable<ICombatAnimationParams> Animations { get { return _animations; } }

	public void AddAnimation(ICombatAnimationParams animation)
	{
		_animations.Add(animation);
	}

	public CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.GROUP_ANIMATION;
	}
}

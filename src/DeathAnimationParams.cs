/// <summary>
/// A spine animation that ends in the warrior leaving the field; WarriorView and AnimationType name
/// the same data as WarriorToAnimate and AnimationName (C6).
/// </summary>
public class DeathAnimationParams : SpineAnimationParams
{
	public DeathAnimationParams(WarriorView defender, string animationName) : base(defender, animationName)
	{
	}

	public WarriorView WarriorView { get { return WarriorToAnimate; } }
	public string AnimationType { get { return AnimationName; } }

	public override CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.DEATH_ANIMATION;
	}
}

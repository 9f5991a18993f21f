/// <summary>
/// An animation entry with no data that reports the END_MOVE animation type.
/// </summary>
public class EndMoveAnimation : ICombatAnimationParams
{
	public CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.END_MOVE;
	}
}

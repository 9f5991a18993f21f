/// <summary>
/// A combat animation entry, identified by the animation type it reports.
/// </summary>
public interface ICombatAnimationParams
{
	CombatAnimationEnum GetAnimationType();
}

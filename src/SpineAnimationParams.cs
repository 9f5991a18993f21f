/*
 * Describes one Spine animation for a warrior, with an optional target and text animations to show
 * with it. Looping follows the name: any name containing "idle" loops, so "selected_idle" loops
 * while "attack" plays once.
 */
using System.Collections.Generic;

public class SpineAnimationParams : ICombatAnimationParams
{
	private readonly List<TextAnimationParams> _textAnimations = new List<TextAnimationParams>();

	/// <summary>
	/// Untargeted form; the target stays null.
	/// </summary>
	public SpineAnimationParams(WarriorView warriorToAnimate, string animationName) : this(warriorToAnimate, null, animationName)
	{
	}

	public SpineAnimationParams(WarriorView warriorToAnimate, WarriorView target, string animationName)
	{
		WarriorToAnimate = warriorToAnimate;
		AnimatingWarriorsTarget = target;
		AnimationName = animationName;
		// The match is case-sensitive, so a name with "Idle" does not loop.
		Loop = animationName.Contains("idle");
	}

	public WarriorView WarriorToAnimate { get; private set; }
	public WarriorView AnimatingWarriorsTarget { get; private set; }
	public string AnimationName { get; private set; }
	public bool Loop { get; private set; }
	public SkeletonAnimation SkeletonAnimation { get { return WarriorToAnimate.SkeletonAnimation; } }
	public IEnumerable<TextAnimationParams> TextAnimationParameters { get { return _textAnimations; } }

	/// <summary>
	/// Appends, so repeated calls accumulate texts in call order.
	/// </summary>
	public void AddTextAnimationParams(List<TextAnimationParams> textAnimations)
	{
		_textAnimations.AddRange(textAnimations);
	}

	/// <summary>
	/// Subclasses may override this to report a different animation type.
	/// </summary>
	public virtual CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.SPINE_ANIMATION;
	}
}

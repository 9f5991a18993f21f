/// <summary>
/// Names three kinds of animation event: text animation, sound effect and Spine animation.
/// </summary>
public enum SpineAnimationEvents
{
	TextAnimation,
	Sfx,
	SpineAnimation
}

/// <summary>
/// Combat animation step that shows a text in the given style over a target.
/// </summary>
public class TextAnimationParams : ICombatAnimationParams
{
	public TextAnimationParams(object target, string text, TextAnimType textAnimType)
	{
		Target = target;
		Text = text;
		TextAnimType = textAnimType;
	}

	public object Target { get; private set; }
	public string Text { get; private set; }
	public TextAnimType TextAnimType { get; private set; }

	public CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.TEXT_ANIMATION;
	}
}

/// <summary>
/// Combat animation step that names a music preset by joining prefix and number, so prefix "Battle"
/// with 3 gives "Battle3".
/// </summary>
public class MusicAnimation : ICombatAnimationParams
{
	public MusicAnimation(string presetPrefix, int presetNumber)
	{
		PresetPrefix = presetPrefix;
		PresetName = presetPrefix + presetNumber;
	}

	public string PresetPrefix { get; private set; }
	public string PresetName { get; private set; }

	public CombatAnimationEnum GetAnimationType()
	{
		return CombatAnimationEnum.MUSIC_ANIMATION;
	}
}

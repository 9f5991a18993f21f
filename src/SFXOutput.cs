/// <summary>
/// Categories for sound effect output: UI, Spine voice, Spine footsteps or generic.
/// </summary>
public enum SFXOutput
{
    UI,
    SPINE_VOX,
    SPINE_FOOTSTEPS,
    GENERIC
}

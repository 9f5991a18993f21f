/// <summary>
/// Names the two interface sound effects: a click and battle lost.
/// </summary>
public enum UserInterfaceSoundEffectEnum
{
    UI_CLICK,
    UI_BATTLE_LOST
}

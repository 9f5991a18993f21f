/// <summary>
/// Generic sound effects for breakables, poison, traps and buffs.
/// </summary>
public enum GenericSoundEffectEnum
{
    BREAKABLE,
    POISON,
    TRAP,
    BUFF
}

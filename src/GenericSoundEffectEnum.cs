public enum GenericSoundEffectEnum
{
    BREAKABLE,
    HIT,
    BLOCK,
    CRITICAL,
    HEAL,
    POISON,
    FREEZE,
    TRAP,
    BUFF
}

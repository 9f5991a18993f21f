/// <summary>
/// Enumerates nine buff kinds, such as Health, Poison, Bomb and Mana.
/// </summary>
public enum CheatBuff
{
    Health,
    Atk,
    Poison,
    Freeze,
    Bomb,
    Def,
    Invincible,
    Move,
    Mana
}

/// <summary>
/// Kinds of thing a pointer can land on: a warrior, a tile or a buff.
/// </summary>
public enum PointerTargetType
{
    WARRIOR,
    TILE,
    BUFF
}

/// <summary>
/// The top-level game states: title screen, meta map, and in battle.
/// </summary>
public enum GameState
{
    TITLE_SCREEN,
    META_MAP,
    IN_BATTLE
}

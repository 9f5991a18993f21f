/// <summary>
/// The four window kinds: battle won, battle lost, party status and settings.
/// </summary>
public enum WindowType
{
    BATTLE_WON,
    BATTLE_LOST,
    PARTY_STATUS,
    SETTINGS
}

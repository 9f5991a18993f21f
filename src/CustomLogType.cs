/// <summary>
/// Custom log categories used in logging; BATTLE is the only value.
/// </summary>
public enum CustomLogType
{
    BATTLE
}

/// <summary>
/// Groups that EventManager uses to detach many listeners at once: None and BattleEngine.
/// </summary>
public enum EventListenerGroupEnums
{
    None,
    BattleEngine
}

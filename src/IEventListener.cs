/// <summary>
/// Handles one dispatched event; EventManager ignores the returned flag.
/// </summary>
public interface IEventListener
{
    bool HandleEvent(IEvent evt);
}

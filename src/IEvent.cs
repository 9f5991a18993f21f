/// <summary>
/// An event that EventManager dispatches by the name GetName returns.
/// </summary>
public interface IEvent
{
    string GetName();
    object GetData();
}

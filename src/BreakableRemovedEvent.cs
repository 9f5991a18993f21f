/// <summary>
/// Carries a removed breakable tile view; it is dispatched by its full type name and its GetData is
/// empty.
/// </summary>
public class BreakableRemovedEvent : IEvent
{
	public BreakableRemovedEvent(BreakableTileView breakable)
	{
		Breakable = breakable;
	}

	public BreakableTileView Breakable { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

/// <summary>
/// Event carrying the touched warrior's view; its name is the type's full name and its data a new
/// bare object.
/// </summary>
public class PlayerTouchedEvent : IEvent
{
	public PlayerTouchedEvent(WarriorView warriorView)
	{
		WarriorView = warriorView;
	}

	public WarriorView WarriorView { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

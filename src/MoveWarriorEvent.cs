/// <summary>
/// Asks for a warrior to move to a grid tile; its listener hands both to the movement controller.
/// </summary>
public class MoveWarriorEvent : IEvent
{
	public MoveWarriorEvent(WarriorView warrior, GridPos destination)
	{
		Warrior = warrior;
		Destination = destination;
	}

	public WarriorView Warrior { get; private set; }
	public GridPos Destination { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

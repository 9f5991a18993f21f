/// <summary>
/// Holds the attacker and the defeated defender; GetData gives an empty object, so listeners read
/// the properties instead.
/// </summary>
public class WarriorDefeatedEvent : IEvent
{
	public WarriorDefeatedEvent(WarriorView attacker, WarriorView defender)
	{
		Attacker = attacker;
		Defender = defender;
	}

	public WarriorView Attacker { get; private set; }
	public WarriorView Defender { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

/// <summary>
/// Carries the attacking warrior and the grid cell it strikes; the listener looks up the breakable
/// there.
/// </summary>
public class AttackBreakableEvent : IEvent
{
	public AttackBreakableEvent(WarriorView attacker, GridPos target)
	{
		Attacker = attacker;
		Target = target;
	}

	public WarriorView Attacker { get; private set; }
	public GridPos Target { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

/*
 * Event carrying a warrior and the path it walks, so TriggerTrapsEventListener can damage it for
 * each trap on that path.
 */
using System.Collections.Generic;
using PathFinding;

public class TriggerTrapsEvent : IEvent
{
	public TriggerTrapsEvent(WarriorView warrior, List<INode> path)
	{
		Warrior = warrior;
		Path = path;
	}

	public WarriorView Warrior { get; private set; }
	public List<INode> Path { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

/// <summary>
/// An event with no payload, dispatched by its full type name.
/// </summary>
public class HideTutorialEvent : IEvent
{
	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

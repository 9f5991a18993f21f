/// <summary>
/// Carries one battle log line from BattleUtils.LogBattleEvent to its listener.
/// </summary>
public class BattleLoggerEvent : IEvent
{
	public BattleLoggerEvent(string message)
	{
		Message = message;
	}

	public string Message { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

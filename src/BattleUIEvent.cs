/// <summary>
/// Carries one battle UI command for BattleUIEventListener to apply.
/// </summary>
public class BattleUIEvent : IEvent
{
	public BattleUIEvent(BattleUIEventEnum battleUIEventEnum)
	{
		BattleUIEventEnum = battleUIEventEnum;
	}

	public BattleUIEventEnum BattleUIEventEnum { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

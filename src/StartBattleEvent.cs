/// <summary>
/// Event carrying what a battle load needs: battle and map node ids, a status string and whether to
/// fade in; StartBattleEventListener turns these into a BattleLoadingProfile.
/// </summary>
public class StartBattleEvent : IEvent
{
	public string BattleId { get; private set; }
	public string MapNodeId { get; private set; }
	public string BattleStatus { get; private set; }
	public bool FadeIn { get; private set; }

	public StartBattleEvent(string battleId, string mapNodeId, string battleStatus, bool fadeIn)
	{
		BattleId = battleId;
		MapNodeId = mapNodeId;
		BattleStatus = battleStatus;
		FadeIn = fadeIn;
	}

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}

/*
 * Switches the game state to in-battle, then hands the event's ids and status to the loading
 * screen along with its fade flag. Any other event type throws.
 */
using System;

public class StartBattleEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		var startBattleEvent = evt as StartBattleEvent;
		if(startBattleEvent == null)
		{
			throw new NullReferenceException(string.Format("Start battle event was null"));
		}
		GameModel.UpdateGameState(GameState.IN_BATTLE);
		SystemModel.LoadingScreen.Load(new BattleLoadingProfile(startBattleEvent.BattleId, startBattleEvent.MapNodeId, startBattleEvent.BattleStatus), startBattleEvent.FadeIn);
		return true;
	}
}

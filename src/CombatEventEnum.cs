/// <summary>
/// The combat steps a CombatEvent can request: queue animations, play them, or end the move.
/// </summary>
public enum CombatEventEnum
{
	QUEUE_ANIMS,
	PLAY_ANIMS,
	END_MOVE
}

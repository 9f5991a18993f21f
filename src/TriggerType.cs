/// <summary>
/// Moments at which TriggerSystem checks for triggers: wave start, wave end, wave transition and
/// return to map.
/// </summary>
public enum TriggerType
{
    ON_WAVE_START,
    ON_WAVE_END,
    ON_WAVE_TRANSITION,
    ON_RETURN_TO_MAP
}

using System.Collections.Generic;

// One entry of EventTriggers: when it fires and the actions ("conversation" or "tutorial", id) it runs.
public class TriggerData
{
    public TriggerType Type;
    public string BattleId = string.Empty;
    public int Wave;
    public string Node = string.Empty;
    public readonly List<KeyValuePair<string, string>> Actions = new List<KeyValuePair<string, string>>();
}

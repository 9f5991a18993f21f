/*
 * Reads trigger definitions from a JSON text and appends each one to TriggerSystem.Triggers,
 * keeping every action's type and id as a pair in order. A second call appends duplicates rather
 * than replacing the list.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public static class TriggerParser
{
    // {"triggers":[{"type":"ON_WAVE_START","battleId":"0Tutorial","wave":1,"node":"",
    //   "actions":[{"type":"conversation","id":"Tutorial1"},{"type":"tutorial","id":"Tutorial1Battle"}]}]}
    public static void LoadTriggerData(string json)
    {
        foreach (JSONNode node in JSON.Parse(json)["triggers"].AsArray)
        {
            // Enum.Parse is case-sensitive and throws on an unknown type name, which stops the
            // load after the triggers already added.
            var trigger = new TriggerData
            {
                Type = (TriggerType)Enum.Parse(typeof(TriggerType), node["type"].Value),
                BattleId = node["battleId"].Value,
                Wave = node["wave"].AsInt,
                Node = node["node"].Value
            };
            foreach (JSONNode action in node["actions"].AsArray)
            {
                trigger.Actions.Add(new KeyValuePair<string, string>(action["type"].Value, action["id"].Value));
            }
            TriggerSystem.Triggers.Add(trigger);
        }
    }
}

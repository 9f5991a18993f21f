/*
 * Runs the actions of the parsed triggers that match a check, in order: a conversation action
 * starts the conversation and waits until it has ended, a tutorial action shows the tutorial and
 * goes on. onDone runs after the last action, at once (inside the check) when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TriggerSystem
{
    public static readonly List<TriggerData> Triggers = new List<TriggerData>();

    public static void CheckTrigger(object trigger, TriggerType type, Action onDone)
    {
        var wave = trigger as WaveTrigger;
        var mapNode = trigger as MapNodeTrigger;
        var actions = new List<KeyValuePair<string, string>>();

        foreach (TriggerData data in Triggers)
        {
            bool matches = data.Type == type && (wave != null ? data.BattleId == wave.battleId && data.Wave == wave.wave
                : mapNode != null ? data.Node == mapNode.node
                : data.BattleId == string.Empty && data.Node == string.Empty);
            if (matches)
            {
                actions.AddRange(data.Actions);
            }
        }

        if (actions.Count > 0)
        {
            Debug.Log(string.Format("trigger {0}: {1} action(s)", type, actions.Count));
        }
        RunActions(actions, 0, onDone);
    }

    private static void RunActions(List<KeyValuePair<string, string>> actions, int index, Action onDone)
    {
        for (; index < actions.Count; index++)
        {
            if (actions[index].Key == "conversation")
            {
                int next = index + 1;
                SystemModel.EventManager.TriggerEvent(new StartConversationEvent(actions[index].Value, () => RunActions(actions, next, onDone)));
                return;
            }
            SystemModel.EventManager.TriggerEvent(new ShowTutorialEvent(actions[index].Value));
        }

        if (onDone != null)
        {
            onDone();
        }
    }
}

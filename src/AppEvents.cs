/*
 * Builds the game's analytics events and sends each through the event manager, where the
 * AnalyticEventListener hands it to the dispatcher.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

/// <summary>
/// Each method builds a flat string map of parameters and fires one analytics event with it.
/// </summary>
public static class AppEvents
{
    /// <summary>
    /// Arguments alternate key and value: Fire(t, "a", "1", "b", "2") gives {a=1, b=2}; a repeated
    /// key keeps its last value, and an odd count throws IndexOutOfRangeException.
    /// </summary>
    private static void Fire(AnalyticEnum type, params string[] keysAndValues)
    {
        var parameters = new Dictionary<string, string>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            parameters[keysAndValues[i]] = keysAndValues[i + 1];
        }
        SystemModel.EventManager.TriggerEvent(new AnalyticEvent(type, parameters));
    }

    public static void FireStartupEvents()
    {
        Fire(AnalyticEnum.STARTUP, "client", VersionInfo.ClientVersion, "version", VersionInfo.VersionString, "platform", Application.platform.ToString());
    }

    public static void FireAdjustEvents(AdjustAttribution attribution)
    {
        Fire(AnalyticEnum.ATTRIBUTION, "tracker", attribution.trackerName, "network", attribution.network,
            "campaign", attribution.campaign, "adgroup", attribution.adgroup, "creative", attribution.creative);
    }

    public static void FireBattleStartedEvent()
    {
        // Battle events read BattleModel, so they must fire after StartBattle has set the battle
        // and node ids.
        Fire(AnalyticEnum.BATTLE_STARTED, "battle", BattleModel.BattleId, "node", BattleModel.NodeId);
    }

    public static void FireBattleCompletedEvent()
    {
        Fire(AnalyticEnum.BATTLE_COMPLETED, "battle", BattleModel.BattleId, "node", BattleModel.NodeId);
    }

    public static void FireSequenceEvent(string nodeId, string sequenceId, bool started)
    {
        Fire(AnalyticEnum.SEQUENCE, "node", nodeId, "sequence", sequenceId, "state", started ? "start" : "end");
    }

    public static void FireAreaVisitedEvent(string area)
    {
        Fire(AnalyticEnum.AREA_VISITED, "area", area);
    }

    public static void FireWaveStartedEvent(string status)
    {
        // The wave sent is the zero-based CurrentWave at firing time, while the completed event
        // takes its wave as an argument.
        Fire(AnalyticEnum.WAVE_STARTED, "battle", BattleModel.BattleId, "wave", BattleModel.CurrentWave.ToString(), "status", status);
    }

    public static void FireWaveCompletedEvent(int wave, string status)
    {
        Fire(AnalyticEnum.WAVE_COMPLETED, "battle", BattleModel.BattleId, "wave", wave.ToString(), "status", status);
    }

    public static void FireDialogEvent(string dialog, string option, string value)
    {
        Fire(AnalyticEnum.DIALOG, "dialog", dialog, "option", option, "value", value);
    }

    public static void FireCurrencyEvent(string currency, int delta, int total, string reason)
    {
        Fire(AnalyticEnum.CURRENCY, "currency", currency, "delta", delta.ToString(), "total", total.ToString(), "reason", reason);
    }

    public static void FireLoadingEvent(AnalyticEnum type, string loadId, string from, string to, float startTime)
    {
        // startTime is a realtimeSinceStartup reading from when the load began; a start at 3.2
        // fired at 5.75 sends 2.55, formatted in the current culture.
        Fire(type, "load", loadId, "from", from, "to", to, "seconds", (Time.realtimeSinceStartup - startTime).ToString("0.00"));
    }
}

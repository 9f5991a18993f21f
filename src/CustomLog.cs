/*
 * Collects debug messages in memory, one list per log type, for the whole app lifetime, and prints
 * a type's list to the Unity console on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomLog
{
    static Dictionary<string, List<string>> _logs = new Dictionary<string, List<string>>();
    // e.g. CustomLog.Log (CustomLogType.BATTLE, "blah blah blah ");
    // e.g. CustomLog.ShowLog (CustomLogType.BATTLE);

    public static void Log(CustomLogType type, string message)
    {
        string type_str = type.ToString();

        if (!_logs.ContainsKey (type_str))
        {
            _logs.Add (type_str, new List<string>());
        }

        _logs[type_str].Add(message);
    }

    /// <summary>
    /// Takes the type's name as text, matching the ToString key that Log stored, e.g. "BATTLE".
    /// </summary>
    public static void ShowLog (string logType)
    {
        if (_logs.ContainsKey (logType))
        {
            foreach(string msg in _logs [logType])
            {
                Debug.Log(msg);
            }
        }
        else
        {
            Debug.LogWarning("No log exists for that value!");
        }
    }

    public static void ClearLog (CustomLogType type)
    {
        string str_type = type.ToString();

        if (_logs.ContainsKey(str_type))
        {
            // Only the list is replaced and the key stays, so ShowLog then prints nothing and
            // gives no warning.
            _logs [str_type] = new List<string>();
        }
    }
}

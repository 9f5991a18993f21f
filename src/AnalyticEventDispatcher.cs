/*
 * Sends analytics events on. There is no analytics server here, so each event is logged as one
 * line and counted.
 */
using System.Linq;
using UnityEngine;

public class AnalyticEventDispatcher : MonoBehaviour
{
    public int DispatchedCount { get; private set; }

    public void Dispatch(AnalyticEvent analyticEvent)
    {
        DispatchedCount++;
        Debug.Log("analytics " + analyticEvent.EventType + string.Concat(analyticEvent.EventParams.Select(p => " " + p.Key + "=" + p.Value)));
    }
}

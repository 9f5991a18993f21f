/*
 * Dispatches events by name (the event's full type name) to the listeners added under that name,
 * in the order they were added. Listeners belong to a group, so a scene can drop its own at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private readonly Dictionary<string, List<KeyValuePair<IEventListener, EventListenerGroupEnums>>> _listeners =
        new Dictionary<string, List<KeyValuePair<IEventListener, EventListenerGroupEnums>>>();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void AddListener(IEventListener listener, string eventFullName, EventListenerGroupEnums group)
    {
        if (!_listeners.ContainsKey(eventFullName))
        {
            _listeners.Add(eventFullName, new List<KeyValuePair<IEventListener, EventListenerGroupEnums>>());
        }
        _listeners[eventFullName].Add(new KeyValuePair<IEventListener, EventListenerGroupEnums>(listener, group));
        Debug.Log(string.Format("[events] {0} listens to {1}", listener.GetType().Name, eventFullName));
    }

    public void TriggerEvent(IEvent evt)
    {
        List<KeyValuePair<IEventListener, EventListenerGroupEnums>> listeners;
        if (!_listeners.TryGetValue(evt.GetName(), out listeners))
        {
            return;
        }

        // Handlers may add or remove listeners, so a copy is walked.
        foreach (var entry in listeners.ToArray())
        {
            entry.Key.HandleEvent(evt);
        }
    }

    public void DetachListenersByGroup(EventListenerGroupEnums group)
    {
        foreach (var list in _listeners.Values)
        {
            list.RemoveAll(entry => entry.Value == group);
        }
    }
}

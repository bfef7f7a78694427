using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Named events between the server layer and the screens: a screen listens for the event of the
/// reply it waits for, and the server layer triggers it once that reply is stored.
/// </summary>
public class EventManager
{
    static Dictionary<string, UnityAction> eventDictionary = new Dictionary<string, UnityAction>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityAction thisEvent;
        eventDictionary.TryGetValue(eventName, out thisEvent);
        eventDictionary[eventName] = thisEvent + listener;
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        UnityAction thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
            eventDictionary[eventName] = thisEvent - listener;
    }

    /// <summary>
    /// Listeners whose object was destroyed (a scene unloaded) are dropped instead of called.
    /// </summary>
    public static void TriggerEvent(string eventName)
    {
        UnityAction thisEvent;
        if (!eventDictionary.TryGetValue(eventName, out thisEvent) || thisEvent == null)
            return;
        foreach (UnityAction listener in thisEvent.GetInvocationList())
        {
            UnityEngine.Object target = listener.Target as UnityEngine.Object;
            if (listener.Target is UnityEngine.Object && target == null)
            {
                StopListening(eventName, listener);
                continue;
            }
            listener();
        }
    }
}

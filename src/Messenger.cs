using System;
using System.Collections.Generic;

/// <summary>
/// Sends a message by name, with one argument, to every method that listens to it.
/// </summary>
public static class Messenger<T>
{
    private static Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

    public static void AddListener(string eventType, Action<T> handler)
    {
        eventTable.TryGetValue(eventType, out Action<T> listeners);
        eventTable[eventType] = listeners + handler;
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        if (eventTable.TryGetValue(eventType, out Action<T> listeners))
        {
            listeners(arg1);
        }
        else if (mode == MessengerMode.REQUIRE_LISTENER)
        {
            throw new InvalidOperationException("Broadcasting message " + eventType + " but no listener found.");
        }
    }
}

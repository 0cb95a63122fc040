// Stand-in for the AppsFlyer attribution SDK (AppsFlyer.trackRichEvent): records every event with a
// copy of its values, for tests to read.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static readonly List<(string Name, Dictionary<string, string> Values)> events =
        new List<(string Name, Dictionary<string, string> Values)>();

    /// <summary>Host side: every event tracked since the last reset.</summary>
    public static IReadOnlyList<(string Name, Dictionary<string, string> Values)> Events => events;

    static AppsFlyer()
    {
        EngineHost.Resetting += events.Clear;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        events.Add((eventName, new Dictionary<string, string>(eventValues)));
    }
}

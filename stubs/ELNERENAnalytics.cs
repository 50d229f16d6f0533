// Stand-in for ELNERENAnalytics, an outside analytics plugin (not the real one): prints each event
// instead of sending it.
using UnityEngine;

public static class ELNERENAnalytics
{
    public static void LogEvent(string text) { Engine.Print("analytics: ELNEREN LogEvent " + text); }
}

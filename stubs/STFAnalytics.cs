// Stand-in for STFAnalytics, an outside analytics plugin (not the real one): keeps the session
// state and prints each call instead of sending anything.
using UnityEngine;

public static class STFAnalytics
{
    static int sessions;
    static bool started;
    static string sessionId;

    // The last session's id, kept after EndSession.
    public static string GetSessionID { get { return sessionId; } }

    public static bool SessionStarted() { return started; }

    public static void StartSession(string key) { Begin("analytics: StartSession " + key); }

    public static void StartSession(string key, string server) { Begin("analytics: StartSession " + key + " " + server); }

    static void Begin(string line)
    {
        started = true;
        sessionId = "session-" + ++sessions;
        Engine.Print(line);
    }

    public static void EndSession()
    {
        started = false;
        Engine.Print("analytics: EndSession " + sessionId);
    }

    public static void LogEvent(string text) { Engine.Print("analytics: LogEvent " + text); }
}

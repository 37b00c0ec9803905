// Stand-in for Unity Analytics and AppMetrica: the events they are sent are logged and kept.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();
        /// <summary>
        /// Always returns Ok and ignores eventData here, while Unity's CustomEvent can report
        /// failures such as disabled analytics.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            events.Add(customEventName);
            Debug.Log("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult FlushEvents() { Debug.Log("Analytics flushed"); return AnalyticsResult.Ok; }
    }
}

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();
    public readonly List<string> events = new List<string>();
    public void ReportEvent(string message, IDictionary<string, object> parameters)
    {
        events.Add(message);
        UnityEngine.Debug.Log("AppMetrica event: " + message);
    }
}

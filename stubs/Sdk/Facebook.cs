// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back at once; app events are logged and kept.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static readonly List<string> events = new List<string>();
        // What the host calls when the app is hidden or shown again.
        public static HideUnityDelegate onHideUnity;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHide)
        {
            IsInitialized = true;
            onHideUnity = onHide;
            onInitComplete?.Invoke();
        }
        public static void ActivateApp() { UnityEngine.Debug.Log("FB.ActivateApp"); }
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            events.Add(logEvent);
            UnityEngine.Debug.Log("FB event: " + logEvent);
        }
    }
}

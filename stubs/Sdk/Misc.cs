// Stand-ins for small outside pieces: Cinemachine's virtual camera, SleekRender's settings, the Timeline director,
// Simple Android Notifications (kept, not sent), the community script PlayerPrefsX, and the empty UnityEngine.Networking / UnityEngine.iOS.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour { }
}

namespace SleekRender
{
    public class SleekRenderSettings : UnityEngine.Object
    {
        public float bloomIntensity;
        public float bloomThreshold;
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public bool playing { get; private set; }
        /// <summary>
        /// Play only raises playing; no timeline advances, and the flag never falls back to false.
        /// </summary>
        public void Play() { playing = true; }
    }
}

namespace UnityEngine.Networking { internal static class Empty { } }
namespace UnityEngine.iOS { internal static class Empty { } }

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Star }
    public static class NotificationManager
    {
        public class Sent { public TimeSpan delay; public string title, message; }
        public static readonly List<Sent> sent = new List<Sent>();
        /// <summary>
        /// The color, icon and silent arguments are ignored, and the id returned is the running
        /// count of recorded notifications.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Star, bool silent = false)
        {
            sent.Add(new Sent { delay = delay, title = title, message = message });
            return sent.Count;
        }
    }
}

public static class PlayerPrefsX
{
    // The array is kept in one string, each item's length before it.
    public static bool SetStringArray(string key, string[] array)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var s in array) sb.Append(s.Length).Append(':').Append(s);
        PlayerPrefs.SetString(key, sb.ToString());
        return true;
    }
    public static string[] GetStringArray(string key)
    {
        var list = new List<string>();
        string all = PlayerPrefs.GetString(key, "");
        for (int i = 0; i < all.Length;)
        {
            int colon = all.IndexOf(':', i);
            int len = int.Parse(all.Substring(i, colon - i));
            list.Add(all.Substring(colon + 1, len));
            i = colon + 1 + len;
        }
        return list.ToArray();
    }
}

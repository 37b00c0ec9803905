// Stand-in for UnityEngine's platform services: Application, Debug, SystemInfo, Screen, RenderSettings, JsonUtility, WWW, AndroidJava*.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer, tvOS }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> locales = new Dictionary<string, SystemLanguage>
        {
            ["af"] = SystemLanguage.Afrikaans, ["ar"] = SystemLanguage.Arabic, ["eu"] = SystemLanguage.Basque, ["be"] = SystemLanguage.Belarusian,
            ["bg"] = SystemLanguage.Bulgarian, ["ca"] = SystemLanguage.Catalan, ["zh"] = SystemLanguage.Chinese, ["cs"] = SystemLanguage.Czech,
            ["da"] = SystemLanguage.Danish, ["nl"] = SystemLanguage.Dutch, ["en"] = SystemLanguage.English, ["et"] = SystemLanguage.Estonian,
            ["fo"] = SystemLanguage.Faroese, ["fi"] = SystemLanguage.Finnish, ["fr"] = SystemLanguage.French, ["de"] = SystemLanguage.German,
            ["el"] = SystemLanguage.Greek, ["he"] = SystemLanguage.Hebrew, ["hu"] = SystemLanguage.Hungarian, ["is"] = SystemLanguage.Icelandic,
            ["id"] = SystemLanguage.Indonesian, ["it"] = SystemLanguage.Italian, ["ja"] = SystemLanguage.Japanese, ["ko"] = SystemLanguage.Korean,
            ["lv"] = SystemLanguage.Latvian, ["lt"] = SystemLanguage.Lithuanian, ["nb"] = SystemLanguage.Norwegian, ["no"] = SystemLanguage.Norwegian,
            ["pl"] = SystemLanguage.Polish, ["pt"] = SystemLanguage.Portuguese, ["ro"] = SystemLanguage.Romanian, ["ru"] = SystemLanguage.Russian,
            ["sh"] = SystemLanguage.SerboCroatian, ["sr"] = SystemLanguage.SerboCroatian, ["hr"] = SystemLanguage.SerboCroatian,
            ["sk"] = SystemLanguage.Slovak, ["sl"] = SystemLanguage.Slovenian, ["es"] = SystemLanguage.Spanish, ["sv"] = SystemLanguage.Swedish,
            ["th"] = SystemLanguage.Thai, ["tr"] = SystemLanguage.Turkish, ["uk"] = SystemLanguage.Ukrainian, ["vi"] = SystemLanguage.Vietnamese,
        };

        // From the process locale: LC_ALL, else LANG ("de_DE.UTF-8" gives German).
        public static SystemLanguage systemLanguage
        {
            get
            {
                string loc = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(loc)) loc = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = loc.Split('_', '.', '-')[0].ToLowerInvariant();
                if (code == "c" || code == "posix" || code == "") return SystemLanguage.English;
                return locales.TryGetValue(code, out var l) ? l : SystemLanguage.Unknown;
            }
        }
        /// <summary>
        /// Settable here, and Android unless a caller sets it; in Unity it is read-only and reports
        /// the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// After saving the prefs, it only sets Host.quit, which stops Host.Run; unlike Unity, the
        /// process does not close.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); PlayerPrefs.Save(); Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>
        /// Does nothing here, while Unity pauses the editor on this call.
        /// </summary>
        public static void Break() { }
    }

    public static class SystemInfo
    {
        // Stable on one machine: drawn from its name.
        public static string deviceUniqueIdentifier { get; set; } =
            Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Substring(0, 16).ToLowerInvariant();
    }

    public enum FogMode { Linear }
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color fogColor { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static float fogEndDistance { get; set; } = 300;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen
    {
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// Fixed at 1080 by 1920, whereas Unity reports the current screen resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            var doc = System.Text.Json.JsonDocument.Parse(json);
            T obj = Activator.CreateInstance<T>();
            // Only public instance fields are filled, unlike Unity, which also fills private
            // fields marked SerializeField; a key missing from the JSON leaves the field at its
            // default.
            foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!doc.RootElement.TryGetProperty(f.Name, out var v)) continue;
                object val = f.FieldType == typeof(string) ? v.ToString() : System.Text.Json.JsonSerializer.Deserialize(v.GetRawText(), f.FieldType);
                f.SetValue(obj, val);
            }
            return obj;
        }
    }

    // A real HTTP GET, done at once (http:// when the URL names no scheme).
    public class WWW : IDisposable
    {
        public string text { get; }
        public string error { get; }
        /// <summary>
        /// The request finished in the constructor, so this is always true, unlike Unity, where
        /// isDone turns true only once the download ends.
        /// </summary>
        public bool isDone => true;
        public WWW(string url)
        {
            if (!url.Contains("://")) url = "http://" + url;
            try
            {
                using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                var response = http.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode).ToString();
            }
            catch (Exception e) { error = e.Message; text = ""; }
        }
        public void Dispose() { }
    }

    // The Java bridge of an Android device: its package manager lists the installed packages (none unless a test adds one).
    public class AndroidJavaObject
    {
        public static readonly List<string> installedPackages = new List<string>();
        string packageName;
        public T Call<T>(string method, params object[] args)
        {
            if (method == "size") return (T)(object)installedPackages.Count;
            return (T)(object)new AndroidJavaObject { packageName = method == "get" ? installedPackages[(int)args[0]] : null };
        }
        public T Get<T>(string field) { return (T)(object)packageName; }
        public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(); }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) { } }
}

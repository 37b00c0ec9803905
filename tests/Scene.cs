// The tests' stand-in for a scene: a clean start for each test, and a filler for a component's unset inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "hexa-ball-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // Invariant culture keeps the number formats in asserts the same on every machine. A test
        // that needs another culture sets it itself.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        // The folder is removed before Reload, so the reload starts from no saved prefs at all.
        if (Directory.Exists(PlayerPrefs.Folder)) Directory.Delete(PlayerPrefs.Folder, true);
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        Host.Reset();
        AppodealAds.Unity.Api.Appodeal.Reset();
        GooglePlayGames.PlayGamesPlatform.Instance.ResetForTest();
        UnityEngine.Purchasing.IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(false);
        Facebook.Unity.FB.events.Clear();
        UnityEngine.Analytics.Analytics.events.Clear();
        Assets.SimpleAndroidNotifications.NotificationManager.sent.Clear();
        Application.platform = RuntimePlatform.Android;
        Application.openedURLs.Clear();
        Scene.shared.Clear();
    }

    public void Dispose() { Host.Reset(); }
}

public static class Scene
{
    // Project singletons (classes with a static Instance) are shared rather than doubled.
    internal static readonly Dictionary<Type, object> shared = new Dictionary<Type, object>();

    public static T Add<T>(string name = null) where T : Component, new()
    {
        // The object is active, so Awake runs at once with the fields still unset.
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    // A component on an inactive object, set and filled, then woken as the scene would (its Awake sees its fields).
    public static T Wake<T>(Action<T> set = null) where T : Component, new()
    {
        // The object stays inactive until set and Fill are done, so Awake runs only when it is
        // switched on and sees the filled fields.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        Fill(c);
        go.SetActive(true);
        return c;
    }

    // A label: a LangText with the UI Text it writes into.
    public static LangText Label()
    {
        var go = new GameObject("label");
        go.AddComponent<UnityEngine.UI.Text>();
        return go.AddComponent<LangText>();
    }

    // Fills the unset public and [SerializeField] fields of a component with new objects, as the scene would:
    // arrays get `size` items; components get a new object of their own (or the shared singleton).
    public static T Fill<T>(T c, int size = 32) where T : Component
    {
        // The walk stops at MonoBehaviour and uses DeclaredOnly, so each field of the project's
        // own classes is visited once.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Consts, readonly fields and private fields without SerializeField are never
                // filled.
                if (f.IsLiteral || f.IsInitOnly || !(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) continue;
                // Objects that are already set, and arrays with items, are kept. An empty array is
                // made again with `size` items.
                if (f.GetValue(c) is object v && !(v is string) && !(v is Array a && a.Length == 0) && !(f.FieldType.IsValueType)) continue;
                object made = Make(f.FieldType, f.Name, size);
                if (made != null) f.SetValue(c, made);
            }
        return c;
    }

    static object Make(Type type, string name, int size)
    {
        if (type.IsArray)
        {
            var e = type.GetElementType();
            // Arrays of value types or strings stay unset.
            if (e.IsValueType || e == typeof(string)) return null;
            var arr = Array.CreateInstance(e, size);
            for (int i = 0; i < size; i++) arr.SetValue(Make(e, name + i, size), i);
            return arr;
        }
        if (type == typeof(GameObject)) return new GameObject(name);
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            if (type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) != null)
            {
                // Within one test, a singleton is created once and every later fill gets that same
                // object.
                if (!shared.TryGetValue(type, out var s)) shared[type] = s = NewComponent(type, name);
                return s;
            }
            return NewComponent(type, name);
        }
        // Any other engine object is built with its parameterless constructor.
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type);
        return null;
    }

    static object NewComponent(Type type, string name)
    {
        var go = new GameObject(name);
        // AddComponent is called through reflection because the type is only known at run time.
        var add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type);
        return add.Invoke(go, null);
    }
}

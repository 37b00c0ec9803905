// Stand-in for UnityEngine.SceneManagement: the build's scenes, loaded by the host through the builders it registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int frames;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Build order: 0 the boot scene, 1 "start_game", then "level_00" to "level_19".
        public static readonly List<string> buildScenes = new[] { "boot", "start_game" }.Concat(Enumerable.Range(0, 20).Select(i => "level_" + i.ToString("00"))).ToList();
        // The host's builders: what a scene holds, made when it loads.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "boot", buildIndex = 0 };
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int buildIndex) { LoadScene(buildScenes[buildIndex]); }
        public static void LoadScene(string name)
        {
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) Object.Destroy(g);
            active = new Scene { name = name, buildIndex = buildScenes.IndexOf(name) };
            Time.timeSinceLevelLoad = 0;
            Debug.Log("Scene loaded: " + name);
            if (builders.TryGetValue(name, out var build)) build();
        }
        public static AsyncOperation LoadSceneAsync(int buildIndex) { return LoadSceneAsync(buildScenes[buildIndex]); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            pending.Add(op);
            return op;
        }

        // Each frame an asynchronous load gets further: 30% a frame, to 90%, then it activates when allowed.
        internal static void Advance()
        {
            foreach (var op in pending.ToList())
            {
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                pending.Remove(op);
                LoadScene(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
        }
        internal static void Reset() { pending.Clear(); active = new Scene { name = "boot", buildIndex = 0 }; }
        // For a test: makes a scene active without loading it.
        public static void SetActiveForTest(string name) { active = new Scene { name = name, buildIndex = buildScenes.IndexOf(name) }; }
    }
}

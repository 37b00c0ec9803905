// Stand-in for UnityEngine's rendering, animation, audio and effects components: plain, they keep what is set and hand it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; }
        public void Clear() { }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        // A ray from the camera through the screen point, for a perspective camera of fieldOfView.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            float x = (p.x / Screen.width * 2 - 1) * tan * aspect, y = (p.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string lastPlayed { get; private set; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// Only records the state name; layer and normalizedTime are ignored, and no state actually
        /// plays.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
        /// <summary>
        /// Triggers stay in the set until ResetTrigger, while in Unity a trigger is also cleared
        /// when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public static class AudioListener { public static float volume { get; set; } = 1f; }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, and time never advances; Unity sets it back to
        /// false by itself when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = false; isPaused = false; time = 0; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        internal Color startColor = Color.white;
        public MainModule main => new MainModule(this);
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { time = 0; }
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }
}

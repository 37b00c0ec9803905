// Stand-in for UnityEngine.UI and UnityEngine.Events: plain widgets that keep what is set, and the events IAP buttons call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0, T1>
    {
        readonly List<Action<T0, T1>> listeners = new List<Action<T0, T1>>();
        public void AddListener(Action<T0, T1> a) { listeners.Add(a); }
        public void Invoke(T0 a, T1 b) { foreach (var l in listeners.ToArray()) l(a, b); }
    }
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) { listeners.Add(a); }
        public void Invoke(T v) { foreach (var a in listeners.ToArray()) a(v); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
    public class Selectable : Behaviour { public bool interactable { get; set; } = true; }
    public class Button : Selectable { }
    /// <summary>
    /// Slider keeps any value set, unlike Unity, which clamps it to the slider's range (0 to 1 by
    /// default).
    /// </summary>
    public class Slider : Selectable { public float value { get; set; } }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}

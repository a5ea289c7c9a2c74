// Stand-in for the Unity engine's UI, not Unity itself: only the members that the game's scripts and its
// console host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // As in Unity, a listener's exception is printed and the others still run
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Color color = new Color(1, 1, 1, 1); }
    public class Text : Component { public string text = string.Empty; }

    public class Slider : Component
    {
        private float current;
        public float minValue = 0, maxValue = 1;
        public float value { get { return current; } set { current = Math.Clamp(value, minValue, maxValue); } }
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

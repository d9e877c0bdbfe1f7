// Stand-in for Unity's UI (not Unity's code): Text, Image, Button with onClick, RectTransform,
// UnityEvent, and an EventSystem that never has a pointer over the UI.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }

        /// <summary>A copy whose calls on objects of a cloned tree go to their clones, as Instantiate does.</summary>
        internal UnityEvent CloneWith(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in calls)
                copy.calls.Add(c.Target != null && map.TryGetValue(c.Target, out var t)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, c.Method) : c);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>Taps reach the game: the host has no pointer over the UI.</summary>
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine
{
    public class RectTransform : Component { public Vector2 sizeDelta; }
}

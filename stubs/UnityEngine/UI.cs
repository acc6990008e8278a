// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): images, texts and buttons keep the
// state the game sets; a host or test calls Button.onClick.Invoke() where a player would tap.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine
{
    /// <summary>The root of a UI: popups are parented under its object.</summary>
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

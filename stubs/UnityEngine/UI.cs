// Stand-in for the Unity engine's UI and event system: buttons, images and pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite disabledSprite { get; set; }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
        public bool interactable = true;
        public SpriteState spriteState;
        /// <summary>The Image on the button's own object.</summary>
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Forwards the pointer entering and clicking its object to the calls wired to it.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Events.UnityEvent pointerEnter { get; } = new Events.UnityEvent();
        public Events.UnityEvent pointerClick { get; } = new Events.UnityEvent();
    }
}

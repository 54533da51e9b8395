// Stand-in for the Unity engine, not Unity itself: the UI components, events and pointer handlers that the
// game's scripts call. Nothing is drawn; the host reads texts and buttons and sends clicks and drags.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>Tests a rect of sizeDelta about the transform's position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 p = rect.position;
            return Math.Abs(screenPoint.x - p.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - p.y) <= rect.sizeDelta.y / 2;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click reaches the listeners only on an active, interactable button.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class HorizontalOrVerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.Events
{
    /// <summary>Persistent calls are those a scene wires in the inspector: a target, a method name and an
    /// optional argument.</summary>
    public class UnityEvent
    {
        readonly List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        public void AddPersistentListener(Object target, string method, object argument = null) { calls.Add((target, method, argument)); }
        public int GetPersistentEventCount() { return calls.Count; }
        public Object GetPersistentTarget(int index) { return calls[index].target; }
        public string GetPersistentMethodName(int index) { return calls[index].method; }

        public void Invoke()
        {
            foreach (var c in calls.ToArray())
                if (c.target) Engine.Call(c.target, c.method, c.argument == null ? new object[0] : new[] { c.argument });
        }

        internal UnityEvent Clone(Func<object, object> remap)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in calls) copy.calls.Add(((Object)remap(c.target), c.method, c.argument));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

// Engine stand-in: events, UI graphics and buttons, the graphic raycaster, TextMeshPro text and the purchasing types.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        // A listener whose target lies in the cloned hierarchy is bound to the clone's counterpart.
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
                copy.listeners.Add(d.Target is Object t && map.TryGetValue(t, out var mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        /// <summary>
        /// Only listeners added in code are called. Unity's Invoke also runs the persistent
        /// listeners set up in the Inspector, which this stub does not hold.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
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

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class Canvas : Behaviour { }

    public class GraphicRaycaster : Behaviour
    {
        // Every active raycast-target graphic under this canvas whose rect holds the point.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Hits are appended in hierarchy order, and the rect ignores rotation and scale.
            // Unity's raycaster accounts for both and sorts its results by depth, topmost first.
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!g.enabled || !g.raycastTarget || !(g.transform is RectTransform rt)) continue;
                var r = rt.rect;
                var centre = rt.ScreenCentre;
                if (new Rect(centre.x + r.x, centre.y + r.y, r.width, r.height).Contains(eventData.position))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}

namespace UnityEngine.Purchasing.Extension
{
    // Present because ProductSummary imports this namespace; the game uses nothing from it.
    public interface IStoreExtension { }
}

// Stand-in for Unity's UI and event system (written for this project, not Unity's code): the UI
// components and fields that the game reads and writes, and UnityEvent with the persistent
// listeners that a scene's buttons carry. Layout groups only hold their settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        /// <summary>A listener set in the editor: kept by instantiating, pointing at the copy.</summary>
        class PersistentCall
        {
            public Object target;
            public string method;
            public object[] arguments;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        /// <summary>For the host: wires the event to a public method by name, as a scene file does.</summary>
        public void AddPersistentListener(Object target, string method, params object[] arguments) =>
            persistent.Add(new PersistentCall { target = target, method = method, arguments = arguments });

        public void Invoke()
        {
            foreach (var call in persistent.ToList())
            {
                if (call.target == null) continue;
                var m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == call.method && x.GetParameters().Length >= call.arguments.Length);
                var args = m.GetParameters().Select((p, i) => i < call.arguments.Length ? call.arguments[i] : p.DefaultValue).ToArray();
                Engine.Guard(() =>
                {
                    try { m.Invoke(call.target, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                });
            }
            foreach (var listener in listeners.ToList()) Engine.Guard(() => listener());
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public enum Transition { None, ColorTint }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Mask : EventSystems.UIBehaviour { }

    /// <summary>While disabled, the canvas it sits on takes no touches.</summary>
    public class GraphicRaycaster : EventSystems.UIBehaviour { }

    public class LayoutElement : EventSystems.UIBehaviour
    {
        public float preferredWidth = -1;
    }

    public class RectOffset
    {
        public int left, right;
    }

    public class HorizontalLayoutGroup : EventSystems.UIBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 2;
    }
}

// Stand-in for the game engine's UI components: they hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // The listeners that the scene joins to a component's event.
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Font font;
        public FontStyle fontStyle;
        public int fontSize = 14;
        public TextAnchor alignment;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// value is a plain field here, where Unity clamps it to the slider's range and raises
    /// onValueChanged on a change.
    /// </summary>
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    /// <summary>
    /// isOn is a plain field, where Unity raises the toggle's onValueChanged when it changes.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public bool inertia = true;
        public bool horizontal = true;
        public float elasticity = 0.1f;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
                onValueChanged.Invoke(value);
            }
        }
    }
}

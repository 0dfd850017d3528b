// Stand-in for Unity's UI and event packages (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the components and events the scripts use, holding their state;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners are removed by an equal delegate.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        List<Delegate> listeners = new List<Delegate>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<Delegate> listeners = new List<Delegate>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;

        public float value
        {
            get { return current; }
            // Always clamps to 0..1; Unity's Slider clamps to its minValue and maxValue, which
            // default to 0 and 1 but can be changed.
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in Resources.FindObjectsOfTypeAll<Toggle>())
            {
                if (other != toggle && other.group == this)
                    other.isOn = false;
            }
        }
    }

    /// <summary>
    /// Raises onValueChanged on a change, after switching the group's other toggles off.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (value && group != null)
                    group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// Its PointerDown and PointerUp entries, as set in the scene.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent pointerDown = new UnityEvent();
        public UnityEvent pointerUp = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData)
        {
            pointerDown.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pointerUp.Invoke();
        }
    }
}

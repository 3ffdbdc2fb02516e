// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: plain UI components
// that keep their values, and an EventSystem whose raycast finds the active Image and Text whose
// RectTransform (position ± sizeDelta/2) holds the point. Nothing is drawn.
namespace UnityEngine.Events
{
    using System;
    using System.Collections.Generic;

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var l in m_Listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        // Setting the value clamps it and tells the listeners when it changes.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine.UI;

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// The eventSystem argument is ignored here, whereas Unity's constructor stores it on the
        /// event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }

        // The topmost (last in hierarchy order) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var g in FindObjectsOfType<Graphic>().Reverse())
            {
                if (!g.enabled || !(g.transform is RectTransform rt)) continue;
                Vector3 p = rt.position, s = rt.lossyScale;
                float w = rt.sizeDelta.x * s.x, h = rt.sizeDelta.y * s.y;
                // Each hit adds an empty RaycastResult with no gameObject or distance, unlike
                // Unity, which fills these in.
                if (w > 0f && h > 0f && System.Math.Abs(eventData.position.x - p.x) <= w / 2f && System.Math.Abs(eventData.position.y - p.y) <= h / 2f)
                    raycastResults.Add(new RaycastResult());
            }
        }

        public bool IsPointerOverGameObject()
        {
            var list = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, list);
            return list.Count > 0;
        }
    }
}

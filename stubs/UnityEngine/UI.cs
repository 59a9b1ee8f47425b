// Stand-in for Unity's UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: state only, nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// current gives the most recently enabled EventSystem here, unlike Unity, where it gives
        /// the first one in its list of enabled systems.
        /// </summary>
        internal static readonly List<EventSystem> all = new List<EventSystem>();

        /// <summary>The last EventSystem enabled that is still enabled.</summary>
        public static EventSystem current => all.Count > 0 ? all[all.Count - 1] : null;

        /// <summary>The host says whether the pointer is over a UI element.</summary>
        public bool IsPointerOverGameObject() => Host.PointerOverUI;

        private void OnEnable() => all.Add(this);
        private void OnDisable() => all.Remove(this);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
    }

    public class Button : MonoBehaviour
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        [SerializeField] private bool m_Interactable = true;

        public ButtonClickedEvent onClick => m_OnClick;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_Value;

        /// <summary>Clamped to 0..1, the default range.</summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class Scrollbar : MonoBehaviour
    {
        [SerializeField] private float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}

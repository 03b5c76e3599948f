// Stand-in for the Unity engine (host, not rebuilt): UnityEvent, pointer event data and handler interfaces, and the uGUI components as plain state.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners called in the order added; Invoke calls those present when it starts. They are kept
    /// outside the event, so an Instantiate copy (events are [Serializable] data) starts without them, as in Unity.
    /// </summary>
    public abstract class UnityEventBase<TAction> where TAction : class
    {
        static readonly ConditionalWeakTable<object, List<TAction>> table = new ConditionalWeakTable<object, List<TAction>>();
        protected List<TAction> calls { get { return table.GetValue(this, k => new List<TAction>()); } }
        public void AddListener(TAction call) { calls.Add(call); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject lastPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        /// <summary>Walks the groups from t upward until one ignores its parents; false once any says no.</summary>
        internal static bool Allows(Transform t, Func<CanvasGroup, bool> says)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                        continue;
                    if (!says(g))
                        return false;
                    if (g.ignoreParentGroups)
                        return true;
                }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        protected bool isPointerInside, isPointerDown;

        /// <summary>Interactable itself and allowed by the CanvasGroups above it.</summary>
        public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(transform, g => g.interactable); }

        public virtual void OnPointerDown(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A left click invokes onClick while the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// Scroll view as state: dragging moves content's anchoredPosition by the pointer delta on the enabled
    /// axes. Normalized positions assume content anchored at the viewport's top left: vertical 1 at the
    /// top, horizontal 0 at the left.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        bool dragging;

        RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }
        Vector2 Hidden { get { return content.rect.size - (View != null ? View.rect.size : Vector2.zero); } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }

        public float horizontalNormalizedPosition
        {
            get { float h = Hidden.x; return h <= 0 ? (content.anchoredPosition.x < 0 ? 1 : 0) : -content.anchoredPosition.x / h; }
            set { Move(new Vector2(-value * Mathf.Max(Hidden.x, 0), content.anchoredPosition.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { float h = Hidden.y; return h <= 0 ? (content.anchoredPosition.y > 0 ? 0 : 1) : 1 - content.anchoredPosition.y / h; }
            set { Move(new Vector2(content.anchoredPosition.x, (1 - value) * Mathf.Max(Hidden.y, 0))); }
        }

        void Move(Vector2 pos)
        {
            if (content == null || content.anchoredPosition == pos)
                return;
            content.anchoredPosition = pos;
            onValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>
        /// This is the only place that touches velocity, which dragging never sets, so the content
        /// does not coast after release; this stub also never holds content within bounds, which
        /// Unity's ScrollRect does by elastic or clamped movement.
        /// </summary>
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive())
                dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || content == null || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            // The raw screen-space pointer delta is applied as it is, whereas Unity converts the
            // pointer into the viewport's local space, so canvas scaling changes the distance
            // moved there.
            Vector2 d = eventData.delta, p = content.anchoredPosition;
            Move(new Vector2(horizontal ? p.x + d.x : p.x, vertical ? p.y + d.y : p.y));
        }

        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }
}

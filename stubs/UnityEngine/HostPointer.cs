// Stand-in for the Unity engine (host, not rebuilt): the start's pointer acts, delivered as Unity's event system delivers a touch.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// One touch (pointerId 0). Each act names the GameObject under the pointer (null: over nothing) and the
    /// screen position. As in Unity, press, click and drag go to the nearest object upward from it that
    /// handles them, enter/exit follow the hovered object and its parents, drags begin past a 10 px
    /// threshold, and lifting the touch ends the hover. A press also sends OnMouseDown to the 2D collider under
    /// it, whatever the UI did with it.
    /// </summary>
    public static partial class Host
    {
        const float DragThreshold = 10f;
        static PointerEventData pointer;

        /// <summary>A tap: press and release on go at its position.</summary>
        public static void Click(GameObject go)
        {
            Vector2 pos = go != null ? (Vector2)go.transform.position : Vector2.zero;
            PointerDown(go, pos);
            PointerUp(go, pos);
        }

        public static void PointerDown(GameObject go, Vector2 screenPos)
        {
            if (pointer != null)
                PointerUp(pointer.pointerEnter, pointer.position);
            Input.SetMouse(screenPos, true);
            go = Hit(go);
            var e = pointer = new PointerEventData(EventSystem.current)
            {
                pointerId = 0, position = screenPos, pressPosition = screenPos, button = PointerEventData.InputButton.Left,
                eligibleForClick = true, useDragThreshold = true, clickCount = 1
            };
            Hover(e, go);
            var press = Handler<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(press, h => h.OnPointerDown(e));
            e.pointerPress = press != null ? press : Handler<IPointerClickHandler>(go);
            e.rawPointerPress = go;
            e.pointerDrag = Handler<IDragHandler>(go);
            Execute<IInitializePotentialDragHandler>(e.pointerDrag, h => h.OnInitializePotentialDrag(e));
            MouseDown(screenPos);
        }

        /// <summary>OnMouseDown to the collider under the pointer nearest the main camera; of equal depths, the latest in the hierarchy.</summary>
        static void MouseDown(Vector2 screenPos)
        {
            Collider2D hit = null;
            if (Camera.main != null)
                foreach (var c in Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(screenPos)))
                    if (hit == null || c.transform.position.z <= hit.transform.position.z)
                        hit = c;
            if (hit != null)
                Send(hit.gameObject, "OnMouseDown");
        }

        /// <summary>Moves the pressed pointer over go to screenPos (pressing first if it is up).</summary>
        public static void Drag(GameObject go, Vector2 screenPos)
        {
            if (pointer == null)
            {
                PointerDown(go, screenPos);
                return;
            }
            var e = pointer;
            Input.SetMouse(screenPos, true);
            e.delta = screenPos - e.position;
            e.position = screenPos;
            Hover(e, Hit(go));
            if (e.pointerDrag == null || e.delta == Vector2.zero)
                return;
            if (!e.dragging && (!e.useDragThreshold || (e.pressPosition - e.position).sqrMagnitude >= DragThreshold * DragThreshold))
            {
                Execute<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                e.dragging = true;
            }
            if (!e.dragging)
                return;
            if (e.pointerPress != e.pointerDrag)
            {
                Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                e.eligibleForClick = false;
                e.pointerPress = null;
                e.rawPointerPress = null;
            }
            Execute<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
        }

        /// <summary>Lifts the pointer over go: pointer up, then click (released on the pressed object) or drop, end drag, exit.</summary>
        public static void PointerUp(GameObject go, Vector2 screenPos)
        {
            Input.SetMouse(screenPos, false);
            var e = pointer;
            if (e == null)
                return;
            e.delta = screenPos - e.position;
            e.position = screenPos;
            go = Hit(go);
            Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            if (e.pointerPress != null && e.pointerPress == Handler<IPointerClickHandler>(go) && e.eligibleForClick)
                Execute<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            else if (e.pointerDrag != null && e.dragging)
                Execute<IDropHandler>(Handler<IDropHandler>(go), h => h.OnDrop(e));
            e.eligibleForClick = false;
            e.lastPress = e.pointerPress;
            e.pointerPress = null;
            e.rawPointerPress = null;
            if (e.pointerDrag != null && e.dragging)
                Execute<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            e.dragging = false;
            e.pointerDrag = null;
            Hover(e, null);
            pointer = null;
        }

        /// <summary>Clears the pointer state (no messages), for a fresh scene.</summary>
        internal static void ResetPointer() { pointer = null; }

        /// <summary>go, unless it is missing, inactive or under a CanvasGroup that blocks no raycasts.</summary>
        static GameObject Hit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !CanvasGroup.Allows(go.transform, g => g.blocksRaycasts))
                return null;
            return go;
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go != null)
                foreach (var c in go.GetComponents<MonoBehaviour>())
                    if (c is T h && c.isActiveAndEnabled)
                        list.Add(h);
            return list;
        }

        /// <summary>The nearest object from go upward with an active, enabled handler of T.</summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }

        /// <summary>Calls every active, enabled handler of T on go, each guarded like the host's other calls.</summary>
        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (var h in Handlers<T>(go))
                Guard(() => call(h));
        }

        /// <summary>Unity's enter/exit: exits the old hovered chain up to the common parent, enters the new one.</summary>
        static void Hover(PointerEventData e, GameObject go)
        {
            if (go == null || e.pointerEnter == null)
            {
                foreach (var h in e.hovered.ToArray())
                    Execute<IPointerExitHandler>(h, x => x.OnPointerExit(e));
                e.hovered.Clear();
                if (go == null)
                {
                    e.pointerEnter = null;
                    return;
                }
            }
            if (e.pointerEnter == go)
                return;
            Transform common = null;
            for (var a = go.transform; a != null && common == null; a = a.parent)
                for (var b = e.pointerEnter != null ? e.pointerEnter.transform : null; b != null; b = b.parent)
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
            for (var t = e.pointerEnter != null ? e.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            {
                Execute<IPointerExitHandler>(t.gameObject, x => x.OnPointerExit(e));
                e.hovered.Remove(t.gameObject);
            }
            e.pointerEnter = go;
            for (var t = go.transform; t != null && t != common; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, x => x.OnPointerEnter(e));
                e.hovered.Add(t.gameObject);
            }
        }
    }
}

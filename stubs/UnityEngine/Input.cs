// Stand-in for UnityEngine.EventSystems and UnityEngine.Input (Unity input): EventSystem raycasts, pointer events, OnMouse messages, and the host's pointer entry.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class StandaloneInputModule : MonoBehaviour
    {
    }

    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        // The most recently enabled event system that is still alive and enabled.
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null || !s.isActiveAndEnabled);
                return systems.Count > 0 ? systems[systems.Count - 1] : null;
            }
            set
            {
                systems.Remove(value);
                if (value == null)
                {
                    systems.Clear();
                }
                else
                {
                    systems.Add(value);
                }
            }
        }

        private void OnEnable() => current = this;

        private void OnDisable() => systems.Remove(this);

        // Every active, enabled raycast-target graphic under the point, topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                CollectHits(root.transform, eventData.position, true, hits);
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                raycastResults.Add(new RaycastResult { gameObject = hits[i] });
            }
        }

        private static void CollectHits(Transform t, Vector2 point, bool blocks, List<GameObject> hits)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            blocks &= group == null || !group.enabled || group.blocksRaycasts;
            Graphic graphic = go.GetComponent<Graphic>();
            if (blocks && graphic != null && graphic.enabled && graphic.raycastTarget && t is RectTransform rt && rt.GetWorldRect().Contains(point))
            {
                hits.Add(go);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                CollectHits(t.GetChild(i), point, blocks, hits);
            }
        }
    }

    public static class ExecuteEvents
    {
        // The first object from root upward with an active, enabled handler of type T.
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        internal static bool Send<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                EngineLoop.Guard(() => call(h));
            }
            return handlers.Count > 0;
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go != null && go.activeInHierarchy)
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        list.Add(h);
                    }
                }
            }
            return list;
        }
    }
}

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => EnginePointer.position;
    }

    // Host-side entry (not Unity API): a mouse or finger pressed, moved and released at screen points,
    // handled as Unity's StandaloneInputModule and its OnMouse messages do.
    public static class EnginePointer
    {
        private static readonly Action mouseDragHook = MouseDrag;
        private static PointerEventData pointer;
        private static GameObject mousePressed;

        internal static Vector2 position { get; private set; }

        public static void Press(Vector2 screen)
        {
            position = screen;
            EventSystem es = EventSystem.current;
            pointer = null;
            if (es != null)
            {
                pointer = new PointerEventData(es) { position = screen };
                GameObject hit = TopHit(es, screen);
                GameObject down = ExecuteEvents.GetEventHandler<IPointerDownHandler>(hit);
                ExecuteEvents.Send<IPointerDownHandler>(down, h => h.OnPointerDown(pointer));
                pointer.pointerPress = down ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
            }
            // Any enabled Collider under the point is picked here, including one on the Ignore
            // Raycast layer, which Unity skips for its OnMouse messages.
            mousePressed = TopCollider(screen);
            if (mousePressed != null)
            {
                if (!EngineLoop.FrameHooks.Contains(mouseDragHook))
                {
                    EngineLoop.FrameHooks.Add(mouseDragHook);
                }
                mousePressed.SendMessage("OnMouseDown", null, false);
            }
        }

        public static void Move(Vector2 screen)
        {
            position = screen;
            PointerEventData p = pointer;
            if (p != null)
            {
                p.position = screen;
                // OnDrag goes out on every move while pressed, with no drag threshold and no
                // begin-drag or end-drag events, unlike Unity's input module.
                ExecuteEvents.Send<IDragHandler>(p.pointerDrag, h => h.OnDrag(p));
            }
        }

        public static void Release(Vector2 screen)
        {
            position = screen;
            PointerEventData p = pointer;
            pointer = null;
            if (p != null)
            {
                p.position = screen;
                EventSystem es = EventSystem.current;
                GameObject hit = es == null ? null : TopHit(es, screen);
                ExecuteEvents.Send<IPointerUpHandler>(p.pointerPress, h => h.OnPointerUp(p));
                GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                if (p.pointerPress != null && p.pointerPress == click)
                {
                    ExecuteEvents.Send<IPointerClickHandler>(click, h => h.OnPointerClick(p));
                }
            }
            GameObject mouse = mousePressed;
            mousePressed = null;
            if (mouse != null)
            {
                // Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here. Unity also sends
                // OnMouseUpAsButton, OnMouseEnter, OnMouseOver and OnMouseExit.
                mouse.SendMessage("OnMouseUp", null, false);
            }
        }

        internal static void Reset()
        {
            pointer = null;
            mousePressed = null;
            position = Vector2.zero;
        }

        private static GameObject TopHit(EventSystem es, Vector2 screen)
        {
            var results = new List<RaycastResult>();
            es.RaycastAll(new PointerEventData(es) { position = screen }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        // The last drawn active object with an enabled Collider whose rect holds the point.
        private static GameObject TopCollider(Vector2 screen)
        {
            GameObject top = null;
            var stack = new Stack<Transform>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                stack.Push(root.transform);
                while (stack.Count > 0)
                {
                    Transform t = stack.Pop();
                    if (!t.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Collider c = t.GetComponent<Collider>();
                    if (c != null && c.enabled && t is RectTransform rt && rt.GetWorldRect().Contains(screen))
                    {
                        top = t.gameObject;
                    }
                    for (int i = t.childCount - 1; i >= 0; i--)
                    {
                        stack.Push(t.GetChild(i));
                    }
                }
            }
            return top;
        }

        // Unity sends OnMouseDrag every frame while the mouse stays pressed on the collider.
        private static void MouseDrag()
        {
            if (mousePressed != null)
            {
                mousePressed.SendMessage("OnMouseDrag", null, false);
            }
        }
    }
}

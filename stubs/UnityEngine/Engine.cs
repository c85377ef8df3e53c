// Stand-in for the Unity engine's player loop: the host-side entry (not Unity API) that runs frames and delivers messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        private static readonly Queue<(string obj, string method, string message)> messages = new Queue<(string, string, string)>();
        internal static double time;
        internal static bool inFrame;
        internal static bool endOfFramePhase;

        // Where Debug.Log and friends write; Debug.LogError lines start with "Error: ".
        public static Action<string> LogSink = Console.WriteLine;

        // Run every frame before Update, as Unity sends its OnMouse messages (the input stand-in uses this for OnMouseDrag). Kept by Reset.
        public static readonly List<Action> FrameHooks = new List<Action>();

        // Exceptions thrown by callbacks, coroutines and hooks: logged and kept going, as Unity does.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Live root objects (DontDestroyOnLoad ones included), in creation order.
        public static IEnumerable<GameObject> Roots => objects.Where(go => !go.destroyed && go.transform.parent == null).ToList();

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            lock (messages)
            {
                messages.Clear();
            }
            Exceptions.Clear();
            inFrame = endOfFramePhase = false;
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Drop();
            Resources.ClearCache();
            EventSystems.EventSystem.current = null;
            EnginePointer.Reset();
        }

        public static void RunFrame(float deltaTime)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("RunFrame called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                DeliverMessages();
                RunStarts();
                foreach (Action hook in FrameHooks.ToArray())
                {
                    Guard(hook);
                }
                // Only Update is sent each frame. Unity also calls FixedUpdate and LateUpdate on
                // scripts, but those methods never run here.
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy)
                    {
                        Callbacks.Call(b, "Update");
                    }
                }
                RunCoroutines(false);
                endOfFramePhase = true;
                RunCoroutines(true);
                endOfFramePhase = false;
                RunPendingDestroys();
                SceneManager.FinishPendingLoad();
                objects.RemoveAll(go => go.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                inFrame = endOfFramePhase = false;
            }
        }

        // Queued like the Android side's call: delivered at the start of the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (messages)
            {
                messages.Enqueue((objectName, methodName, message));
            }
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is MonoBehaviour && b.awoken && b.isActiveAndEnabled)
                {
                    MethodInfo m = Callbacks.Find(b.GetType(), "OnApplicationPause", 1);
                    if (m != null && m.GetParameters()[0].ParameterType == typeof(bool))
                    {
                        Callbacks.Invoke(b, m, new object[] { paused });
                    }
                }
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static void DeliverMessages()
        {
            (string obj, string method, string message)[] batch;
            lock (messages)
            {
                batch = messages.ToArray();
                messages.Clear();
            }
            foreach (var (obj, method, message) in batch)
            {
                GameObject target = GameObject.Find(obj);
                if (target == null)
                {
                    Debug.LogError("UnitySendMessage: GameObject " + obj + " not found");
                }
                else
                {
                    target.SendMessage(method, message);
                }
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Behaviour> due = behaviours.Where(b => !b.started && b.awoken && b.isActiveAndEnabled).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Behaviour b in due)
                {
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        if (Callbacks.Call(b, "Start") is System.Collections.IEnumerator routine && b is MonoBehaviour mb)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay) => pendingDestroy.Add((obj, delay > 0f ? time + delay : double.MinValue));

        private static void RunPendingDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = pendingDestroy.Where(p => p.at <= time).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroy.RemoveAll(p => p.at <= time);
                foreach (var (obj, _) in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Ending(b);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.dying)
            {
                return;
            }
            List<GameObject> all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            all.ForEach(o => o.dying = true);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Ending(b);
                    }
                }
            }
            go.transform.SetParentRaw(null);
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
        }

        private static void Ending(Behaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Callbacks.Call(b, "OnDisable");
            }
            if (b.awoken && !b.destroyed)
            {
                Callbacks.Call(b, "OnDestroy");
            }
        }

        internal static void Awake(Behaviour b)
        {
            if (b.awoken || b.destroyed)
            {
                return;
            }
            b.awoken = true;
            Callbacks.Call(b, "Awake");
            SyncEnabled(b);
        }

        // OnEnable/OnDisable when a behaviour's enabled-and-active state changes.
        internal static void SyncEnabled(Behaviour b)
        {
            if (!b.awoken || b.destroyed || b.go.dying)
            {
                return;
            }
            bool on = b.enabled && b.go.activeInHierarchy;
            if (on != b.live)
            {
                b.live = on;
                Callbacks.Call(b, on ? "OnEnable" : "OnDisable");
            }
        }

        // After SetActive or a parent change: Awake what became active, OnEnable/OnDisable, and stop coroutines of what went inactive.
        internal static void ActivationChanged(GameObject root)
        {
            if (root.isAsset || root.destroyed)
            {
                return;
            }
            var inactive = new HashSet<GameObject>();
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                GameObject go = t.gameObject;
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed)
                    {
                        if (active && !b.awoken)
                        {
                            Awake(b);
                        }
                        else
                        {
                            SyncEnabled(b);
                        }
                    }
                }
                if (!go.activeInHierarchy)
                {
                    inactive.Add(go);
                }
            }
            if (inactive.Count > 0)
            {
                foreach (Coroutine c in coroutines)
                {
                    if (inactive.Contains(c.owner.go))
                    {
                        c.done = true;
                    }
                }
            }
        }
    }
}

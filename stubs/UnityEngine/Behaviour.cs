// Stand-in for UnityEngine (Unity engine): Behaviour, MonoBehaviour, coroutines and the script callbacks by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    EngineLoop.SyncEnabled(this);
                }
            }
        }

        public bool isActiveAndEnabled => !destroyed && isEnabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Run(routine);

        // By name: the parameterless method of that name returning IEnumerator (overloads with arguments are skipped).
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Callbacks.Find(GetType(), methodName, 0, typeof(IEnumerator));
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Run((IEnumerator)m.Invoke(this, null));
        }

        private Coroutine Run(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int yieldFrame;
        private double resumeAt;
        private int endOfFrame = -1;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFramePhase)
        {
            if (waitFor != null)
            {
                return !endOfFramePhase && waitFor.done;
            }
            if (endOfFrame >= 0)
            {
                return endOfFramePhase && Time.frameCount >= endOfFrame;
            }
            return !endOfFramePhase && Time.frameCount > yieldFrame && EngineLoop.time >= resumeAt;
        }

        internal void Step()
        {
            waitFor = null;
            endOfFrame = -1;
            resumeAt = 0;
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                yieldFrame = Time.frameCount;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    resumeAt = EngineLoop.time + wait.seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    endOfFrame = EngineLoop.inFrame && !EngineLoop.endOfFramePhase ? Time.frameCount : Time.frameCount + 1;
                }
                else if (current is Coroutine other && !other.done)
                {
                    waitFor = other;
                }
                // Any other yielded value resumes on the next frame, including null and an
                // AsyncOperation. Unity instead holds a coroutine on an AsyncOperation until that
                // operation is done.
                return;
            }
        }
    }

    internal static class Callbacks
    {
        private static readonly Dictionary<(Type, string, int, Type), MethodInfo> cache = new Dictionary<(Type, string, int, Type), MethodInfo>();

        // Finds a method of any visibility by name and parameter count, searching the script's base classes too.
        internal static MethodInfo Find(Type type, string name, int parameters, Type returns = null)
        {
            var key = (type, name, parameters, returns);
            if (cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Behaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters
                        && (returns == null || returns.IsAssignableFrom(m.ReturnType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        internal static object Call(Behaviour target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
                return null;
            }
        }

        // SendMessage: a one-parameter method taking the value, else a parameterless one.
        internal static bool InvokeMessage(Component target, string name, object value)
        {
            MethodInfo one = Find(target.GetType(), name, 1);
            if (one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Invoke(target, one, new[] { value });
                return true;
            }
            MethodInfo none = Find(target.GetType(), name, 0);
            if (none != null)
            {
                Invoke(target, none, Array.Empty<object>());
                return true;
            }
            return false;
        }
    }
}

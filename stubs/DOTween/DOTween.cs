// Stand-in for DOTween (DG.Tweening): linear tweens, sequences and the DO... shortcuts the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal abstract bool Step(ref float deltaTime);

        internal bool failed;

        protected void Complete()
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;
        private float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override bool Step(ref float deltaTime)
        {
            if (target == null)
            {
                failed = true;
                return true;
            }
            if (apply == null)
            {
                apply = startup();
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                deltaTime = 0f;
                apply(elapsed / duration);
                return false;
            }
            deltaTime = elapsed - duration;
            apply(1f);
            Complete();
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<object> parts = new List<object>();
        private int index;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            DOTweenComponent.Driver().Remove(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null)
            {
                parts.Add(callback);
            }
            return this;
        }

        internal override bool Step(ref float deltaTime)
        {
            while (index < parts.Count)
            {
                if (parts[index] is TweenCallback callback)
                {
                    index++;
                    callback();
                    continue;
                }
                var part = (Tween)parts[index];
                if (!part.Step(ref deltaTime))
                {
                    return false;
                }
                if (part.failed)
                {
                    failed = true;
                    return true;
                }
                index++;
            }
            Complete();
            return true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return DOTweenComponent.Driver().Add(new Sequence());
        }
    }

    // The hidden driver: steps every live tween each frame, in creation order.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Driver()
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            return instance;
        }

        internal T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        private void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t))
                {
                    continue;
                }
                float dt = Time.deltaTime;
                try
                {
                    if (t.Step(ref dt))
                    {
                        tweens.Remove(t);
                    }
                }
                catch (Exception e)
                {
                    tweens.Remove(t);
                    EngineLoop.Report(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Make<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set,
            T end, Func<T, T, float, T> lerp)
        {
            return DOTweenComponent.Driver().Add(new Tweener(target, duration, () =>
            {
                T from = get();
                // Values move linearly with elapsed time here, unlike DOTween, whose tweens ease
                // with OutQuad by default. End values match, but the frames in between differ.
                return t => set(t >= 1f ? end : lerp(from, end, t));
            }));
        }

        private static float Lerp(float a, float b, float t, bool snapping)
        {
            float v = Mathf.LerpUnclamped(a, b, t);
            return snapping ? MathF.Round(v) : v;
        }

        private static Func<Vector3, Vector3, float, Vector3> LerpV(bool snapping)
        {
            return (a, b, t) => new Vector3(Lerp(a.x, b.x, t, snapping), Lerp(a.y, b.y, t, snapping), Lerp(a.z, b.z, t, snapping));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => target.position, v => target.position = v, endValue, LerpV(snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, LerpV(snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => target.localPosition.x, v =>
            {
                var p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, (a, b, t) => Lerp(a, b, t, snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => target.localPosition.y, v =>
            {
                var p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, (a, b, t) => Lerp(a, b, t, snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.localScale, v => target.localScale = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localScale.y, v =>
            {
                var s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, Mathf.LerpUnclamped);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, duration, () => target.color, v => target.color = v, endValue, Color.LerpUnclamped);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Make(target, duration, () => target.color.a, v =>
            {
                var c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Make(target, duration, () => target.alpha, v => target.alpha = v, endValue, Mathf.LerpUnclamped);
        }
    }
}

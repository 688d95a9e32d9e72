// Stands in for DOTween (DG.Tweening, incl. the Pro components DOTweenAnimation and DOTweenPath): a small replacement written for the calls the games make.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using M = System.MathF;
using Begin = System.Func<System.Action<float>>;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutSine, InQuad, OutQuad, OutExpo, InBack, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D, Sidescroller2D }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A tween: waits its delay, then calls begin (which captures the start value and returns
    // a setter for eased progress 0..1), runs its loops and snaps to the end.
    public class Tween
    {
        internal Object target;
        internal bool hasTarget, alive = true, playing = true, autoKill = true, backwards, done;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Begin begin;
        internal TweenCallback onComplete, onKill;
        System.Action<float> apply;
        float delayed, time;
        int loop;

        public CustomYieldInstruction WaitForCompletion() => new TweenWait(this);

        /// <summary>
        /// Takes no argument in this stub, unlike DOTween's Kill(bool complete = false), so a tween
        /// cannot be killed with a jump to its end and its OnComplete.
        /// </summary>
        public void Kill()
        {
            if (!alive) return;
            alive = false;
            onKill?.Invoke();
        }

        internal void Tick(float dt)
        {
            if (hasTarget && target == null) { alive = false; return; }
            if (!playing) return;
            if (delayed < delay)
            {
                delayed += dt;
                if (delayed < delay) return;
                dt = delayed - delay;
            }
            if (apply == null) apply = begin();
            if (backwards) { TickBack(dt); return; }
            time += dt;
            if (time >= duration)
            {
                Set(1);
                if (loops >= 0 && loop + 1 >= loops) { time = duration; Finish(); return; }
                loop++;
                time = duration > 0 ? M.Min(time - duration, duration) : 0;
                if (loopType == LoopType.Incremental) apply = begin();
            }
            Set(duration > 0 ? time / duration : 1);
        }

        void TickBack(float dt)
        {
            time -= dt;
            if (time <= 0 && loop > 0) { Set(0); loop--; time += duration; }
            if (time <= 0) { time = 0; Set(0); playing = false; done = true; return; }
            Set(time / duration);
        }

        void Set(float p)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            apply(Eval(ease, p));
        }

        void Finish()
        {
            playing = false;
            done = true;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        // Used by DOTweenAnimation, whose tween is kept after completion.
        internal void Play()
        {
            if (alive && (backwards || !done)) { backwards = false; done = false; playing = true; }
        }

        internal void Rewind()
        {
            if (!alive) return;
            if (apply == null) apply = begin();
            loop = 0; time = 0; delayed = 0;
            Set(0);
            playing = false; backwards = false; done = false;
        }

        internal void PlayBackwards()
        {
            if (!alive) return;
            backwards = true; delayed = delay;
            bool atStart = apply == null || (loop == 0 && time <= 0);
            playing = !atStart; done = atStart;
        }

        static float Eval(Ease e, float p)
        {
            if (p <= 0) return 0;
            if (p >= 1) return 1;
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (e)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return (1 - M.Cos(p * M.PI)) / 2;
                case Ease.InQuad: return p * p;
                case Ease.OutExpo: return 1 - M.Pow(2, -10 * p);
                case Ease.InBack: return c3 * p * p * p - c1 * p * p;
                case Ease.OutBack: return 1 + c3 * (p - 1) * (p - 1) * (p - 1) + c1 * (p - 1) * (p - 1);
                default: return 1 - (1 - p) * (1 - p); // OutQuad, DOTween's default
            }
        }

        sealed class TweenWait : CustomYieldInstruction
        {
            readonly Tween tween;
            public TweenWait(Tween tween) { this.tween = tween; }
            public override bool keepWaiting => tween.alive && !tween.done;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Run(null, duration, () => { float a = getter(); return k => setter(k == 1 ? endValue : a + (endValue - a) * k); });

        /// <summary>
        /// Returns nothing and takes no complete argument in this stub, while DOTween's KillAll
        /// returns the number of tweens it killed.
        /// </summary>
        public static void KillAll()
        {
            foreach (var t in tweens.ToArray()) t.Kill();
            tweens.RemoveAll(t => !t.alive);
        }

        internal static Tweener Run(Object target, float duration, Begin begin)
        {
            if (updater == null) updater = new GameObject("[DOTween]").AddComponent<DOTweenUpdater>();
            var t = new Tweener { target = target, hasTarget = target is not null, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Kill(Object target)
        {
            foreach (var t in tweens.ToArray()) if (ReferenceEquals(t.target, target)) t.Kill();
            tweens.RemoveAll(t => !t.alive);
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToArray()) if (t.alive) t.Tick(dt);
            tweens.RemoveAll(t => !t.alive);
        }

        // Called by the scene driver when a new scene is built: drops everything, no callbacks.
        internal static void Reset()
        {
            foreach (var t in tweens) t.alive = false;
            tweens.Clear();
            updater = null;
        }
    }

    sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float k) => k == 1 ? b : a + (b - a) * k;
        static Vector3 L(Vector3 a, Vector3 b, float k) => k == 1 ? b : Vector3.LerpUnclamped(a, b, k);
        static void SetZ(Transform t, float z) => t.rotation = Quaternion.Euler(0, 0, z);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.Run(t, duration, () => { var a = t.position; return k => t.position = L(a, end, k); });

        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            DOTween.Run(t, duration, () => { float a = t.position.x; return k => { var p = t.position; p.x = L(a, end, k); t.position = p; }; });

        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            DOTween.Run(t, duration, () => { float a = t.position.y; return k => { var p = t.position; p.y = L(a, end, k); t.position = p; }; });

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.Run(t, duration, () => { var a = t.localPosition; return k => t.localPosition = L(a, end, k); });

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.Run(t, duration, () => { float a = t.localPosition.y; return k => { var p = t.localPosition; p.y = L(a, end, k); t.localPosition = p; }; });

        public static Tweener DOScale(this Transform t, float end, float duration) =>
            DOTween.Run(t, duration, () => { var a = t.localScale; var b = new Vector3(end, end, end); return k => t.localScale = L(a, b, k); });

        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            DOTween.Run(t, duration, () => { float a = t.localScale.y; return k => { var s = t.localScale; s.y = L(a, end, k); t.localScale = s; }; });

        // z only; Fast turns the shortest way.
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Run(t, duration, () =>
            {
                // Any x or y rotation the transform had is lost from the first step, since SetZ
                // writes Euler(0, 0, z). DOTween's DORotate would tween all three axes.
                float a = t.eulerAngles.z;
                float by = mode == RotateMode.Fast ? Mathf.DeltaAngle(a, end.z) : end.z - a;
                return k => SetZ(t, k == 1 ? end.z : a + by * k);
            });

        // Adds its turn to whatever else rotates the transform; Incremental loops add it again.
        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 by, float duration) =>
            DOTween.Run(t, duration, () =>
            {
                float done = 0;
                return k => { float now = by.z * k; SetZ(t, t.eulerAngles.z + now - done); done = now; };
            });

        /// <summary>
        /// Returns one Tweener in this stub, while DOTween's DOJump returns a Sequence and also
        /// takes a snapping argument.
        /// </summary>
        public static Tweener DOJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float duration) =>
            DOTween.Run(t, duration, () =>
            {
                var a = t.position;
                int n = System.Math.Max(1, numJumps);
                return k => t.position = k == 1 ? end
                    : Vector3.LerpUnclamped(a, end, k) + new Vector3(0, jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * n * k)), 0);
            });

        // Wobbles z around the start rotation and ends back on it (randomness is not used).
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Run(t, duration, () =>
            {
                float a = t.eulerAngles.z;
                return k => SetZ(t, k == 1 ? a : a + strength * Mathf.Sin(2 * Mathf.PI * vibrato * k) * (fadeOut ? 1 - k : 1));
            });

        // Straight segments at an even speed from the current position through the waypoints.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            DOTween.Run(t, duration, () =>
            {
                // pathType, pathMode and resolution are ignored here, so a CatmullRom path is
                // walked as the same straight segments that DOTween would smooth into a curve.
                var pts = new List<Vector3> { t.position };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                float total = len[pts.Count - 1];
                return k =>
                {
                    if (k >= 1 || total <= 0) { t.position = pts[pts.Count - 1]; return; }
                    float d = M.Max(0, k) * total;
                    int i = 1;
                    while (i < pts.Count - 1 && len[i] < d) i++;
                    float seg = len[i] - len[i - 1];
                    t.position = Vector3.LerpUnclamped(pts[i - 1], pts[i], seg > 0 ? (d - len[i - 1]) / seg : 1);
                };
            });

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) =>
            DOTween.Run(r, duration, () => { var a = r.color; return k => r.color = k == 1 ? end : Color.LerpUnclamped(a, end, k); });

        // Kills the tweens of this component (OnKill runs).
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }

    // Pro component configured by the scene; its tween is built in Awake and kept after completion.
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only these three animation types exist in this stub; DOTween Pro's DOTweenAnimation
        /// offers many more.
        /// </summary>
        public enum AnimationType { Move, LocalMove, Scale }

        public AnimationType animationType = AnimationType.Move;
        public Vector3 endValueV3;
        public float endValueFloat = 1;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public Tween tween;
        Tween own; // the tween built here (the public field may have been copied from an original)

        void Awake()
        {
            own = animationType == AnimationType.Move ? transform.DOMove(endValueV3, duration)
                : animationType == AnimationType.LocalMove ? transform.DOLocalMove(endValueV3, duration)
                : transform.DOScale(endValueFloat, duration);
            own.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            own.autoKill = false;
            own.playing = autoPlay;
            tween = own;
        }

        public void DOPlay() => own?.Play();
        public void DORewind() => own?.Rewind();
        public void DOPlayBackwards() => own?.PlayBackwards();
        public void DOKill() => own?.Kill();
    }

    // Pro component that only holds waypoints here (world positions).
    public class DOTweenPath : MonoBehaviour
    {
        [System.Serializable]
        public class Path { public Vector3[] wps = new Vector3[0]; }

        public Path path = new Path();
    }
}

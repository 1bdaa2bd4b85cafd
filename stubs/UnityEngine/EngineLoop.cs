// Stand-in of the Unity engine's player loop and clock (Time): the host and tests step frames here. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Time
    {
        internal static double gameTime, fixedTime, unscaledClock;
        internal static float frameDelta, unscaledFrameDelta;
        internal static bool inFixedStep;
        internal static int frames;
        static float fixedDelta = 0.02f, scale = 1f;

        public static float deltaTime => inFixedStep ? fixedDelta : frameDelta;
        public static float fixedDeltaTime { get => fixedDelta; set { if (value > 0f) fixedDelta = value; } }
        public static float unscaledDeltaTime => unscaledFrameDelta;
        public static float time => (float)(inFixedStep ? fixedTime : gameTime);
        public static float unscaledTime => (float)unscaledClock;
        /// <summary>The stepped unscaled clock: deterministic, nothing real.</summary>
        public static float realtimeSinceStartup => (float)unscaledClock;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount => frames;

        internal static void Reset()
        {
            gameTime = fixedTime = unscaledClock = 0.0;
            frameDelta = unscaledFrameDelta = 0f;
            inFixedStep = false;
            frames = 0;
            fixedDelta = 0.02f;
            scale = 1f;
        }
    }

    /// <summary>
    /// What the engine does each frame, for the host and tests: Start for new behaviours, fixed steps
    /// (FixedUpdate, then the physics step), Update, coroutines, LateUpdate, OnGUI, end of frame (deferred
    /// destroys, scene loads).
    /// </summary>
    public static partial class EngineLoop
    {
        const double Epsilon = 1e-6;

        /// <summary>Every GameObject made (prefabs too), destroyed ones until the end of the frame.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Every component but the Transforms, in the order they were added: the ones that get messages.</summary>
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Component> pendingStarts = new List<Component>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<(Object target, double due)> timedDestroys = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int fixedSteps;
        static bool inFrame;

        /// <summary>Frame length used by Frame() without an argument.</summary>
        public static float FrameTime { get; set; } = 1f / 60f;

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds of game time.</summary>
        public static void Frame(float deltaTime)
        {
            if (inFrame) throw new InvalidOperationException("EngineLoop.Frame called from inside a frame");
            inFrame = true;
            try
            {
                Time.frames++;
                Time.unscaledFrameDelta = deltaTime;
                Time.frameDelta = deltaTime * Time.timeScale;
                Time.gameTime += Time.frameDelta;
                Time.unscaledClock += deltaTime;
                RunStarts();
                // The number of catch-up steps has no cap, so a long frame runs every fixed step
                // it covers. For example, Frame(1f) with fixedDeltaTime 0.02 and timeScale 1 runs
                // 50 FixedUpdate rounds in that one frame. Unity first clamps the frame's delta to
                // maximumDeltaTime, which is a third of a second by default.
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.gameTime + Epsilon)
                {
                    float step = Time.fixedDeltaTime;
                    Time.fixedTime += step;
                    fixedSteps++;
                    Time.inFixedStep = true;
                    Broadcast("FixedUpdate");
                    // Coroutines waiting on WaitForFixedUpdate resume here, before the FixedStep
                    // hook below runs the physics step. Unity resumes them after the fixed step's
                    // physics update.
                    Resume(Wait.FixedUpdate);
                    RaiseFixedStep(step);
                    Time.inFixedStep = false;
                }
                Broadcast("Update");
                Resume(Wait.Frame);
                RunInvokes();
                Broadcast("LateUpdate");
                GUI.Drawn.Clear();
                // OnGUI is sent once per frame here. Unity calls it several times per frame, once
                // for each GUI event, such as Layout and Repaint.
                Broadcast("OnGUI");
                GUI.Taps.Clear();
                Resume(Wait.EndOfFrame);
                FlushDestroys();
                SceneManager.EndOfFrame();
                FlushDestroys();
                objects.RemoveAll(go => go.destroyed);
                components.RemoveAll(c => c.destroyed);
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                inFrame = false;
                Time.inFixedStep = false;
            }
        }

        public static void Frame() => Frame(FrameTime);

        /// <summary>Runs frames until <paramref name="seconds"/> of game time have passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = FrameCount(seconds); i > 0; i--) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it still fails after maxSeconds of game time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            if (condition()) return true;
            for (int i = FrameCount(maxSeconds); i > 0; i--)
            {
                Frame();
                if (condition()) return true;
            }
            return false;
        }

        static int FrameCount(float seconds) => (int)Math.Ceiling(seconds / FrameTime - 1e-4);

        /// <summary>Destroys every object, forgets scenes and builders, and sets the clock to zero (between tests).</summary>
        public static void Reset()
        {
            // An OnDestroy may make new objects (a singleton's lazy Instance): those go too.
            for (int round = 0; round < 10 && objects.Exists(go => !go.destroyed); round++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            fixedSteps = 0;
            inFrame = false;
            FrameTime = 1f / 60f;
            Time.Reset();
            SceneManager.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Raised once per fixed step, after every FixedUpdate, with the step length: the physics step hooks here.</summary>
        internal static event Action<float> FixedStep;

        /// <summary>Raised at the end of Reset, so other stand-ins can clear their own state.</summary>
        internal static event Action Resetting;

        static void RaiseFixedStep(float step)
        {
            try { FixedStep?.Invoke(step); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// Keeps <paramref name="prefab"/> as a prefab: out of the scene (no messages, not found, not destroyed by scene
        /// loads) while Instantiate makes active clones of it (if its own activeSelf is true).
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            if (prefab == null) return;
            prefab.transform.SetParent(null, true);
            prefab.isPrefab = true;
            RefreshTree(prefab);
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), "OnApplicationPause", 1);
                if (c.live && !c.destroyed && m != null) Call(m, c, new object[] { paused });
            }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.live && !c.destroyed) Send(c, "OnApplicationQuit");
            }
        }

        // ---- messages ----

        /// <summary>The instance method of that name with that many parameters, any access, on the type or its bases (cached).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length == parameterCount)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[(type, name, parameterCount)] = found;
                return found;
            }
        }

        /// <summary>Calls a method; an exception is logged and swallowed, as the engine does.</summary>
        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static object Send(object target, string message)
        {
            MethodInfo m = FindMethod(target.GetType(), message, 0);
            return m == null ? null : Call(m, target, null);
        }

        /// <summary>Whether the one-parameter <paramref name="method"/> can take <paramref name="value"/>.</summary>
        internal static bool Accepts(MethodInfo method, object value)
        {
            Type type = method.GetParameters()[0].ParameterType;
            return value == null ? !type.IsValueType : type.IsInstanceOfType(value) || value is IConvertible && (type.IsPrimitive || type.IsEnum);
        }

        /// <summary>The argument array for a one-parameter method (an object[] value is the single argument).</summary>
        internal static object[] Arguments(MethodInfo method, object value)
        {
            Type type = method.GetParameters()[0].ParameterType;
            if (value != null && !type.IsInstanceOfType(value) && value is IConvertible)
            {
                try { value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type); }
                catch (Exception) { }
            }
            else if (value == null && type.IsValueType)
            {
                value = Activator.CreateInstance(type);
            }
            return new[] { value };
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.live || !c.started || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), message, 0);
                if (m != null) Call(m, c, null);
            }
        }

        // ---- lifecycle ----

        /// <summary>Brings a component's messages in line with its state: Awake on first activation, then OnEnable/OnDisable.</summary>
        internal static void Refresh(Component c)
        {
            GameObject go = c.go;
            if (go == null || c.destroyed || c.dying || c is Transform) return;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || c.dying) return;
            }
            bool active = go.activeInHierarchy;
            if (active && c.IsEnabled && !c.live)
            {
                c.live = true;
                Send(c, "OnEnable");
                if (c.live && !c.started && !c.startQueued)
                {
                    c.startQueued = true;
                    pendingStarts.Add(c);
                }
            }
            else if (c.live && (!active || !c.IsEnabled))
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(r => r.owner == c);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.go);
        }

        static void RunStarts()
        {
            for (int round = 0; pendingStarts.Count > 0 && round < 100; round++)
            {
                Component[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Component c in batch)
                {
                    c.startQueued = false;
                    if (!c.live || c.started || c.destroyed) continue;
                    c.started = true;
                    if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour behaviour && behaviour.go.activeInHierarchy)
                    {
                        StartCoroutine(behaviour, routine, null);
                    }
                }
            }
        }

        // ---- destroy ----

        internal static void DestroyLater(Object target, float delay)
        {
            if (ReferenceEquals(target, null) || target.destroyed) return;
            if (delay > 0f) timedDestroys.Add((target, Time.gameTime + delay));
            else pendingDestroys.Add(target);
        }

        static void FlushDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].due > Time.gameTime + Epsilon) continue;
                pendingDestroys.Add(timedDestroys[i].target);
                timedDestroys.RemoveAt(i);
            }
            for (int i = 0; i < pendingDestroys.Count; i++) DestroyNow(pendingDestroys[i]);
            pendingDestroys.Clear();
        }

        internal static void DestroyNow(Object target)
        {
            if (ReferenceEquals(target, null) || target.destroyed || target.dying) return;
            switch (target)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Collect(go, tree);
                    foreach (GameObject g in tree) g.dying = true;
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray()) Disable(c);
                    }
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray()) Finish(c);
                    }
                    go.transform.parentTransform?.children.Remove(go.transform);
                    foreach (GameObject g in tree) g.destroyed = true;
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    Disable(component);
                    Finish(component);
                    component.go?.components.Remove(component);
                    break;
                default:
                    target.destroyed = true;
                    break;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.go, tree);
        }

        static void Disable(Component c)
        {
            c.dying = true;
            StopCoroutines(r => r.owner == c);
            CancelInvokes(c);
            if (!c.live) return;
            c.live = false;
            Send(c, "OnDisable");
        }

        static void Finish(Component c)
        {
            StopCoroutines(r => r.owner == c);
            CancelInvokes(c);
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal enum Wait { Frame, Seconds, Realtime, Until, EndOfFrame, FixedUpdate }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                Coroutine waiter = c.waiter;
                if (waiter != null && !waiter.done && waiter.wait == Wait.Until && waiter.ready()) Step(waiter);
                return;
            }
            object yielded = c.routine.Current;
            c.yieldFrame = Time.frames;
            c.yieldFixedStep = fixedSteps;
            c.ready = null;
            c.nested = null;
            c.wait = Wait.Until;
            switch (yielded)
            {
                case WaitForSeconds w:
                    c.wait = Wait.Seconds;
                    c.resumeAt = Time.gameTime + w.seconds;
                    break;
                case WaitForSecondsRealtime w:
                    c.wait = Wait.Realtime;
                    c.resumeAt = Time.unscaledClock + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.wait = Wait.EndOfFrame;
                    break;
                case WaitForFixedUpdate _:
                    c.wait = Wait.FixedUpdate;
                    break;
                case Coroutine other:
                    other.waiter = c;
                    c.ready = () => other.done;
                    break;
                case AsyncOperation operation:
                    c.ready = () => operation.isDone;
                    break;
                case CustomYieldInstruction custom:
                    c.ready = () => !custom.keepWaiting;
                    break;
                case IEnumerator inner:
                    Coroutine nested = StartCoroutine(c.owner, inner, null);
                    c.nested = nested;
                    nested.waiter = c;
                    c.ready = () => nested.done;
                    break;
                default:
                    c.wait = Wait.Frame;
                    break;
            }
        }

        /// <summary>Resumes the coroutines whose wait ends at this point of the frame.</summary>
        static void Resume(Wait phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    Stop(c);
                    continue;
                }
                if (IsReady(c, phase)) Step(c);
            }
        }

        static bool IsReady(Coroutine c, Wait phase)
        {
            bool nextFrame = Time.frames > c.yieldFrame;
            switch (c.wait)
            {
                case Wait.Frame: return phase == Wait.Frame && nextFrame;
                case Wait.Seconds: return phase == Wait.Frame && nextFrame && Time.gameTime + Epsilon >= c.resumeAt;
                case Wait.Realtime: return phase == Wait.Frame && nextFrame && Time.unscaledClock + Epsilon >= c.resumeAt;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.FixedUpdate: return phase == Wait.FixedUpdate && fixedSteps > c.yieldFixedStep;
            }
            if (phase != Wait.Frame) return false;
            try
            {
                return c.ready();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop(c);
                return false;
            }
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            if (c.nested != null) Stop(c.nested);
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && which(c)) Stop(c);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.gameTime + delay));
        internal static void CancelInvokes(Component owner) => invokes.RemoveAll(i => i.owner == owner);
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Exists(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.due > Time.gameTime + Epsilon || !invokes.Remove(invoke)) continue;
                if (invoke.owner.destroyed) continue;
                MethodInfo m = FindMethod(invoke.owner.GetType(), invoke.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.method + " couldn't be called.");
                else Call(m, invoke.owner, null);
            }
        }
    }
}

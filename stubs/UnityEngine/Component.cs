// Stand-in of the Unity engine (Component, Behaviour, MonoBehaviour, ScriptableObject, yield instructions, RequireComponent). Not Unity's code.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject go;
        /// <summary>Lifecycle state: Awake sent, Start sent, Start queued, and OnEnable sent (without OnDisable since).</summary>
        internal bool awoken, started, startQueued, live;

        /// <summary>Joins <paramref name="owner"/> as a fresh component (also used for clones, whose lifecycle starts over).</summary>
        internal void Attach(GameObject owner)
        {
            go = owner;
            awoken = started = startQueued = live = false;
            owner.AttachComponent(this);
        }

        internal bool IsEnabled => !(this is Behaviour b) || !b.disabled;

        public Transform transform => go?.transform;
        public GameObject gameObject => go;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public partial class Behaviour : Component
    {
        internal bool disabled;

        public bool enabled
        {
            get => !disabled;
            set
            {
                if (disabled != value) return;
                disabled = !value;
                EngineLoop.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => live;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // In this stub a null routine is logged as an error and null is returned. Unity throws
            // a NullReferenceException instead.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            return CanStartCoroutine() ? EngineLoop.StartCoroutine(this, routine, null) : null;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutineByName(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutineByName(methodName, value, true);

        Coroutine StartCoroutineByName(string methodName, object value, bool hasValue)
        {
            if (!CanStartCoroutine()) return null;
            MethodInfo one = EngineLoop.FindMethod(GetType(), methodName, 1), none = EngineLoop.FindMethod(GetType(), methodName, 0);
            MethodInfo method = hasValue ? one ?? none : none ?? one;
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method == one ? EngineLoop.Arguments(one, value) : null;
            return EngineLoop.Call(method, this, args) is IEnumerator routine ? EngineLoop.StartCoroutine(this, routine, methodName) : null;
        }

        bool CanStartCoroutine()
        {
            if (go != null && !destroyed && go.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this);
        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            EngineLoop.Send(instance, "Awake");
            EngineLoop.Send(instance, "OnEnable");
            return instance;
        }
    }

    public partial class YieldInstruction { }

    /// <summary>A running coroutine: what it waits for, who runs it and the name it was started by.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal EngineLoop.Wait wait;
        internal double resumeAt;
        internal int yieldFrame, yieldFixedStep;
        internal Func<bool> ready;
        internal Coroutine nested, waiter;
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public partial class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    /// <summary>A coroutine yielding it waits while keepWaiting is true.</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>A scene load started by SceneManager.LoadSceneAsync.</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex = -1;
        internal float progressValue;
        internal bool done;
        bool allowActivation = true;

        public bool allowSceneActivation { get => allowActivation; set => allowActivation = value; }
        public float progress => progressValue;
        public bool isDone => done;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type is held here. Unity's RequireComponent also has m_Type1 and
        /// m_Type2, with constructors that take two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DisallowMultipleComponent : Attribute { }
}

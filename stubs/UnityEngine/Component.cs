// Stand-in of the Unity engine (Component, Behaviour, MonoBehaviour, ScriptableObject). Not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        public Transform transform => throw new NotImplementedException();
        public GameObject gameObject => throw new NotImplementedException();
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
        public bool enabled { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool isActiveAndEnabled => throw new NotImplementedException();
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => throw new NotImplementedException();
        public Coroutine StartCoroutine(string methodName) => throw new NotImplementedException();
        public Coroutine StartCoroutine(string methodName, object value) => throw new NotImplementedException();
        public void StopCoroutine(IEnumerator routine) => throw new NotImplementedException();
        public void StopCoroutine(Coroutine routine) => throw new NotImplementedException();
        public void StopCoroutine(string methodName) => throw new NotImplementedException();
        public void StopAllCoroutines() => throw new NotImplementedException();
        public void Invoke(string methodName, float time) => throw new NotImplementedException();
        public void CancelInvoke() => throw new NotImplementedException();
        public bool IsInvoking(string methodName) => throw new NotImplementedException();
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => throw new NotImplementedException();
    }

    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) => throw new NotImplementedException(); }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }
    public partial class WaitForSecondsRealtime : YieldInstruction { public WaitForSecondsRealtime(float time) => throw new NotImplementedException(); }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public float progress => throw new NotImplementedException();
        public bool isDone => throw new NotImplementedException();
    }
}

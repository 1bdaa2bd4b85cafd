// Stand-in of the Unity engine (GameObject): components, activation through the hierarchy, tags and layers. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        public GameObject() => throw new NotImplementedException();
        public GameObject(string name) => throw new NotImplementedException();
        public GameObject(string name, params Type[] components) => throw new NotImplementedException();

        public Transform transform => throw new NotImplementedException();
        public GameObject gameObject => this;
        public bool activeSelf => throw new NotImplementedException();
        public bool activeInHierarchy => throw new NotImplementedException();
        public bool isStatic { get; set; }
        public int layer { get; set; }
        public string tag { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public SceneManagement.Scene scene => throw new NotImplementedException();

        public void SetActive(bool value) => throw new NotImplementedException();
        public bool CompareTag(string tag) => throw new NotImplementedException();

        public T AddComponent<T>() where T : Component => throw new NotImplementedException();
        public Component AddComponent(Type componentType) => throw new NotImplementedException();
        public T GetComponent<T>() => throw new NotImplementedException();
        public Component GetComponent(Type type) => throw new NotImplementedException();
        public T[] GetComponents<T>() => throw new NotImplementedException();
        public T GetComponentInChildren<T>() => throw new NotImplementedException();
        public T GetComponentInChildren<T>(bool includeInactive) => throw new NotImplementedException();
        public T[] GetComponentsInChildren<T>() => throw new NotImplementedException();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => throw new NotImplementedException();
        public T GetComponentInParent<T>() => throw new NotImplementedException();

        public void SendMessage(string methodName) => throw new NotImplementedException();
        public void SendMessage(string methodName, object value) => throw new NotImplementedException();
        public void SendMessage(string methodName, object value, SendMessageOptions options) => throw new NotImplementedException();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => throw new NotImplementedException();
        public static GameObject FindWithTag(string tag) => throw new NotImplementedException();
        public static GameObject FindGameObjectWithTag(string tag) => throw new NotImplementedException();
        public static GameObject[] FindGameObjectsWithTag(string tag) => throw new NotImplementedException();
    }
}

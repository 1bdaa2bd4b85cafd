// Stand-in of the Unity engine (GameObject): components, activation through the hierarchy, tags and layers. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        /// <summary>The Transform (or RectTransform) first, then the other components in the order they were added.</summary>
        internal readonly List<Component> components = new List<Component>();
        Transform transformComponent;
        internal bool activeSelfValue = true;
        string tagValue = "Untagged";
        /// <summary>Set on the root of a prefab kept by EngineLoop.MakePrefab: never in the scene, never gets messages.</summary>
        internal bool isPrefab;
        internal bool dontDestroyOnLoad;
        internal int sceneIndex;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            objectName = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Register(rect ? new RectTransform() : new Transform());
            if (components == null) return;
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
            }
        }

        /// <summary>Bare copy of <paramref name="source"/> for Instantiate: no components yet.</summary>
        internal GameObject(GameObject source, bool active)
        {
            objectName = source.objectName;
            tagValue = source.tagValue;
            layer = source.layer;
            isStatic = source.isStatic;
            activeSelfValue = active;
            sceneIndex = SceneManagement.SceneManager.activeIndex;
            EngineLoop.objects.Add(this);
        }

        void Register(Transform t)
        {
            sceneIndex = SceneManagement.SceneManager.activeIndex;
            EngineLoop.objects.Add(this);
            t.Attach(this);
        }

        internal void AttachComponent(Component c)
        {
            if (c is Transform t)
            {
                components.Insert(0, t);
                transformComponent = t;
            }
            else
            {
                components.Add(c);
                EngineLoop.components.Add(c);
            }
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => ActiveInTree && !transformComponent.root.go.isPrefab;
        /// <summary>Active through its parents, prefab or not.</summary>
        internal bool ActiveInTree
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeSelfValue) return false;
                }
                return true;
            }
        }
        public bool isStatic { get; set; }
        public int layer { get; set; }
        /// <summary>
        /// Any tag string is accepted in this stub and null becomes "Untagged", unlike Unity, which
        /// throws when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
        public SceneManagement.Scene scene => dontDestroyOnLoad ? SceneManagement.Scene.DontDestroyOnLoadScene : new SceneManagement.Scene(sceneIndex);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) EngineLoop.RefreshTree(this);
        }

        /// <summary>
        /// A tag that is not defined simply compares false in this stub, while Unity reports it as
        /// an error.
        /// </summary>
        public bool CompareTag(string tag) => tagValue == tag;

        /// <summary>Moves this object and its children to the DontDestroyOnLoad set (or out of it) and to a scene.</summary>
        internal void SetSceneState(bool dontDestroy, int index)
        {
            dontDestroyOnLoad = dontDestroy;
            sceneIndex = index;
            foreach (Transform child in transformComponent.children) child.go.SetSceneState(dontDestroy, index);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return transformComponent;
            if (componentType == typeof(RectTransform)) return transformComponent as RectTransform ?? ReplaceWithRectTransform();
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type needed = required.m_Type0;
                if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + objectName + " because such a component is already added to the game object!");
                return null;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (MissingMethodException)
            {
                c = (Component)RuntimeHelpers.GetUninitializedObject(componentType);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c.Attach(this);
            EngineLoop.Refresh(c);
            return c;
        }

        /// <summary>A UI object: the RectTransform takes the Transform's place, its values, parent and children.</summary>
        RectTransform ReplaceWithRectTransform()
        {
            Transform old = transformComponent;
            var rect = new RectTransform();
            rect.parentTransform = old.parentTransform;
            rect.children = old.children;
            foreach (Transform child in rect.children) child.parentTransform = rect;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            components.Remove(old);
            old.destroyed = true;
            rect.Attach(this);
            rect.LocalPos = old.LocalPos;
            rect.LocalRot = old.LocalRot;
            rect.localScale = old.localScale;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T found) return found;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !ActiveInTree) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transformComponent.children)
            {
                found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !ActiveInTree) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformComponent.children) child.go.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Here a message that no component handles is never reported, and the options of the third
        /// overload are ignored; in Unity these calls default to
        /// SendMessageOptions.RequireReceiver, which logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true);

        /// <summary>Calls the method of that name (any access, no parameter or one) on every component of an active object, disabled ones too.</summary>
        void Send(string methodName, object value, bool hasValue)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                MethodInfo one = EngineLoop.FindMethod(c.GetType(), methodName, 1);
                if (one != null && !EngineLoop.Accepts(one, value)) one = null;
                MethodInfo none = EngineLoop.FindMethod(c.GetType(), methodName, 0);
                if (one != null && (hasValue || none == null)) EngineLoop.Call(one, c, EngineLoop.Arguments(one, value));
                else if (none != null) EngineLoop.Call(none, c, null);
            }
        }

        /// <summary>The first active object of that name (or path "a/b").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.destroyed || go.objectName != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0 && t.parentTransform != null && t.parentTransform.go.objectName == path[i]; i--) t = t.parentTransform;
                if (i < 0 && (!name.StartsWith("/") || t.parentTransform == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub (and null for the
        /// single-object finders), unlike Unity, which throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.objects.FindAll(go => !go.destroyed && go.tagValue == tag && go.activeInHierarchy).ToArray();
        }
    }
}

// Stand-in of the Unity engine (UnityEngine.Object): the object model the game's scripts run on. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public partial class Object
    {
        static int lastInstanceId;
        int instanceId;
        internal string objectName;
        /// <summary>Set once the object is destroyed: from then on it compares equal to null.</summary>
        internal bool destroyed;
        /// <summary>Set while its OnDisable/OnDestroy messages run, so a second destroy is a no-op.</summary>
        internal bool dying;

        public string name
        {
            get => (this is Component c && c.go != null ? c.go.objectName : objectName) ?? "";
            set { if (this is Component c && c.go != null) c.go.objectName = value; else objectName = value; }
        }

        public int GetInstanceID() => instanceId != 0 ? instanceId : instanceId = Interlocked.Increment(ref lastInstanceId);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here.
        /// Unity's Equals uses the same null-aware comparison as == and gives true.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(y, null)) return !Alive(x);
            if (ReferenceEquals(x, null)) return !Alive(y);
            return false;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Clone(original, parent, worldPositionStays, null, default);

        public static void Destroy(Object obj) => EngineLoop.DestroyLater(obj, 0f);
        public static void Destroy(Object obj, float t) => EngineLoop.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (!Alive(go)) return;
            go.transform.root.gameObject.SetSceneState(true, go.sceneIndex);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, true)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindAll(type, false)).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

        /// <summary>Live components (or GameObjects) of the type on objects active in the hierarchy; prefabs are not in the scene.</summary>
        static IEnumerable<Object> FindAll(Type type, bool first)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal Object CloneRaw()
        {
            // MemberwiseClone copies every field, private and non-serialized ones too, and
            // CopyFields then deep-copies those as well. Unity's Instantiate carries over only
            // serialized fields and leaves the others as the new object's field initializers set
            // them.
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = 0;
            copy.destroyed = copy.dying = false;
            return copy;
        }

        // ---- Instantiate: clone the hierarchy, copy every component's fields, remap references into the clone ----

        static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy = original.CloneRaw();
                copy.objectName = original.name + "(Clone)";
                CopyFields(copy, map, 0);
                return (T)copy;
            }
            GameObject root = CloneTree(source, null, map);
            foreach (object clone in map.Values)
            {
                if (clone is Component c) CopyFields(c, map, 0);
            }
            root.objectName = source.objectName + "(Clone)";
            Transform t = root.transform, from = source.transform;
            if (position.HasValue)
            {
                t.LocalPos = position.Value;
                t.LocalRot = rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                t.LocalPos = from.position;
                t.LocalRot = from.rotation;
                t.localScale = from.lossyScale;
            }
            if (parent != null) t.SetParent(parent, worldPositionStays);
            if (source.activeSelfValue) root.SetActive(true);
            return (T)map[original];
        }

        /// <summary>Copies one object of the hierarchy with its components; the root stays inactive until the clone is complete.</summary>
        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source, parent == null ? false : source.activeSelfValue);
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)c.CloneRaw();
                copy.Attach(go);
                map[c] = copy;
                if (copy is Transform t)
                {
                    t.parentTransform = parent?.transform;
                    t.children = new List<Transform>();
                    parent?.transform.children.Add(t);
                }
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (!child.go.destroyed) CloneTree(child.go, go, map);
            }
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static bool IsCoreType(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject);

        /// <summary>Gives the clone its own copies of lists, arrays and serializable objects, pointing inside the clone where the original pointed inside the original.</summary>
        static void CopyFields(object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = target.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
                    object value = f.GetValue(target);
                    object copy = CopyValue(value, map, depth);
                    if (!ReferenceEquals(value, copy)) f.SetValue(target, copy);
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate || depth > 8) return value;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type, ((IList)value).Count);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // A HashSet, Dictionary or other collection from this namespace is copied with its
            // contents here. Unity does not serialize such fields, so in its clone they keep
            // whatever the field initializer gave.
            if (type.Namespace == "System.Collections.Generic")
            {
                try { return Activator.CreateInstance(type, value); }
                catch (Exception) { return value; }
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                object copy = memberwiseClone.Invoke(value, null);
                CopyFields(copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }
}

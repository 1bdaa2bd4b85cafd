// Stand-in of the Unity engine (UnityEngine.Object): the object model the game's scripts run on. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        public string name { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int GetInstanceID() => throw new NotImplementedException();
        public override int GetHashCode() => base.GetHashCode();
        public override bool Equals(object other) => base.Equals(other);
        public override string ToString() => base.ToString();

        public static bool operator ==(Object x, Object y) => throw new NotImplementedException();
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => throw new NotImplementedException();

        public static T Instantiate<T>(T original) where T : Object => throw new NotImplementedException();
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => throw new NotImplementedException();
        public static T Instantiate<T>(T original, Transform parent) where T : Object => throw new NotImplementedException();
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => throw new NotImplementedException();
        public static void Destroy(Object obj) => throw new NotImplementedException();
        public static void Destroy(Object obj, float t) => throw new NotImplementedException();
        public static void DestroyImmediate(Object obj) => throw new NotImplementedException();
        public static void DontDestroyOnLoad(Object target) => throw new NotImplementedException();
        public static Object FindObjectOfType(Type type) => throw new NotImplementedException();
        public static T FindObjectOfType<T>() where T : Object => throw new NotImplementedException();
        public static Object[] FindObjectsOfType(Type type) => throw new NotImplementedException();
        public static T[] FindObjectsOfType<T>() where T : Object => throw new NotImplementedException();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }
}

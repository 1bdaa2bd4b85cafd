// Stand-in of the Unity engine (Transform, RectTransform): the TRS hierarchy. Not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        public Vector3 position { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 localPosition { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Quaternion rotation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Quaternion localRotation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 eulerAngles { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 localEulerAngles { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 localScale { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 lossyScale => throw new NotImplementedException();
        public Vector3 right { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 up { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 forward { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Transform parent { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Transform root => throw new NotImplementedException();
        public int childCount => throw new NotImplementedException();

        public void SetParent(Transform parent) => throw new NotImplementedException();
        public void SetParent(Transform parent, bool worldPositionStays) => throw new NotImplementedException();
        public Transform GetChild(int index) => throw new NotImplementedException();
        public Transform Find(string n) => throw new NotImplementedException();
        public int GetSiblingIndex() => throw new NotImplementedException();
        public void SetSiblingIndex(int index) => throw new NotImplementedException();
        public void SetAsFirstSibling() => throw new NotImplementedException();
        public void SetAsLastSibling() => throw new NotImplementedException();
        public bool IsChildOf(Transform parent) => throw new NotImplementedException();
        public void Translate(Vector3 translation) => throw new NotImplementedException();
        public void Translate(float x, float y, float z) => throw new NotImplementedException();
        public void Rotate(Vector3 eulers) => throw new NotImplementedException();
        public void Rotate(float xAngle, float yAngle, float zAngle) => throw new NotImplementedException();
        public Vector3 TransformPoint(Vector3 position) => throw new NotImplementedException();
        public Vector3 InverseTransformPoint(Vector3 position) => throw new NotImplementedException();
        public Vector3 TransformDirection(Vector3 direction) => throw new NotImplementedException();
        public IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public sealed partial class RectTransform : Transform
    {
        public Rect rect => throw new NotImplementedException();
        public Vector2 anchoredPosition { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector3 anchoredPosition3D { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 sizeDelta { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 anchorMin { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 anchorMax { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 pivot { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 offsetMin { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Vector2 offsetMax { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    }
}

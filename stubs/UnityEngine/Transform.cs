// Stand-in of the Unity engine (Transform, RectTransform): the TRS hierarchy and UI rect values. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = CoreMath.Identity;
        Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

        /// <summary>Local position as stored; a RectTransform derives it from its anchors.</summary>
        internal virtual Vector3 LocalPos { get => localPositionValue; set => localPositionValue = value; }
        internal Quaternion LocalRot { get => localRotationValue; set => localRotationValue = CoreMath.Normalize(value); }

        public Vector3 position
        {
            get => parentTransform == null ? LocalPos : parentTransform.TransformPoint(LocalPos);
            set => LocalPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 localPosition { get => LocalPos; set => LocalPos = value; }

        public Quaternion rotation
        {
            get => parentTransform == null ? LocalRot : CoreMath.Multiply(parentTransform.rotation, LocalRot);
            set => LocalRot = parentTransform == null ? value : CoreMath.Multiply(CoreMath.Inverse(parentTransform.rotation), CoreMath.Normalize(value));
        }

        public Quaternion localRotation { get => LocalRot; set => LocalRot = value; }
        public Vector3 eulerAngles { get => CoreMath.ToEuler(rotation); set => rotation = CoreMath.Euler(value); }
        public Vector3 localEulerAngles { get => CoreMath.ToEuler(LocalRot); set => LocalRot = CoreMath.Euler(value); }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public Vector3 lossyScale => parentTransform == null ? localScaleValue : CoreMath.Scale(parentTransform.lossyScale, localScaleValue);
        public Vector3 right { get => TransformDirection(new Vector3(1f, 0f, 0f)); set => rotation = CoreMath.FromTo(new Vector3(1f, 0f, 0f), value); }
        public Vector3 up { get => TransformDirection(new Vector3(0f, 1f, 0f)); set => rotation = CoreMath.FromTo(new Vector3(0f, 1f, 0f), value); }
        /// <summary>
        /// Setting forward takes the shortest turn from world z in this stub, while Unity uses
        /// Quaternion.LookRotation, which keeps the object's up toward world up, so the roll about
        /// the new forward can differ.
        /// </summary>
        public Vector3 forward { get => TransformDirection(new Vector3(0f, 0f, 1f)); set => rotation = CoreMath.FromTo(new Vector3(0f, 0f, 1f), value); }
        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("SetParent: the new parent is a child of " + name);
                return;
            }
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = parent == null ? worldScale : CoreMath.Divide(worldScale, parent.lossyScale);
            }
            if (parent != null) go.SetSceneState(parent.go.dontDestroyOnLoad, parent.go.sceneIndex);
            if (wasActive != go.activeInHierarchy) EngineLoop.RefreshTree(go);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>The child of that name (or path "a/b"), inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                current = current.children.Find(c => c.go.objectName == part);
                if (current == null) return null;
            }
            return current;
        }

        /// <summary>
        /// A root object always reports 0 here; Unity returns its place among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Nothing happens for a root object in this stub; Unity reorders the scene's root
            // objects.
            if (parentTransform == null) return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == parent) return true;
            }
            return false;
        }

        public void Translate(Vector3 translation) => position = CoreMath.Add(position, TransformDirection(translation));
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => LocalRot = CoreMath.Multiply(LocalRot, CoreMath.Euler(eulers));
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = CoreMath.Add(LocalPos, CoreMath.Rotate(LocalRot, CoreMath.Scale(localScaleValue, position)));
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            return CoreMath.Divide(CoreMath.Rotate(CoreMath.Inverse(LocalRot), CoreMath.Subtract(inParent, LocalPos)), localScaleValue);
        }

        public Vector3 TransformDirection(Vector3 direction) => CoreMath.Rotate(rotation, direction);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed partial class RectTransform : Transform
    {
        float anchoredX, anchoredY, localZ;
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f), anchorMaxValue = new Vector2(0.5f, 0.5f), pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        /// <summary>localPosition = the anchor reference point in the parent rect + anchoredPosition.</summary>
        internal override Vector3 LocalPos
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector3(reference.x + anchoredX, reference.y + anchoredY, localZ);
            }
            set
            {
                Vector2 reference = AnchorReference();
                anchoredX = value.x - reference.x;
                anchoredY = value.y - reference.y;
                localZ = value.z;
            }
        }

        Vector2 AnchorReference()
        {
            if (!(parentTransform is RectTransform p)) return new Vector2(0f, 0f);
            Vector2 size = p.Size();
            float ax = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x;
            float ay = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y;
            return new Vector2((ax - p.pivotValue.x) * size.x, (ay - p.pivotValue.y) * size.y);
        }

        /// <summary>Parent rect size * anchor span + sizeDelta; without a RectTransform parent the screen is the parent.</summary>
        internal Vector2 Size()
        {
            Vector2 parentSize = parentTransform is RectTransform p ? p.Size() : new Vector2(Screen.width, Screen.height);
            return new Vector2(parentSize.x * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x,
                parentSize.y * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition { get => new Vector2(anchoredX, anchoredY); set { anchoredX = value.x; anchoredY = value.y; } }
        public Vector3 anchoredPosition3D { get => new Vector3(anchoredX, anchoredY, localZ); set { anchoredX = value.x; anchoredY = value.y; localZ = value.z; } }
        public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }
        public Vector2 anchorMin { get => anchorMinValue; set => anchorMinValue = value; }
        public Vector2 anchorMax { get => anchorMaxValue; set => anchorMaxValue = value; }
        public Vector2 pivot { get => pivotValue; set => pivotValue = value; }

        public Vector2 offsetMin
        {
            get => new Vector2(anchoredX - sizeDeltaValue.x * pivotValue.x, anchoredY - sizeDeltaValue.y * pivotValue.y);
            set
            {
                Vector2 old = offsetMin;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x - dx, sizeDeltaValue.y - dy);
                anchoredX += dx * (1f - pivotValue.x);
                anchoredY += dy * (1f - pivotValue.y);
            }
        }

        public Vector2 offsetMax
        {
            get => new Vector2(anchoredX + sizeDeltaValue.x * (1f - pivotValue.x), anchoredY + sizeDeltaValue.y * (1f - pivotValue.y));
            set
            {
                Vector2 old = offsetMax;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x + dx, sizeDeltaValue.y + dy);
                anchoredX += dx * pivotValue.x;
                anchoredY += dy * pivotValue.y;
            }
        }
    }

    /// <summary>The vector and quaternion maths the Transform hierarchy needs, on the raw fields (Unity's Euler order: z, then x, then y).</summary>
    internal static class CoreMath
    {
        public static readonly Quaternion Identity = new Quaternion(0f, 0f, 0f, 1f);

        public static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Subtract(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        public static Quaternion Normalize(Quaternion q)
        {
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? Identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty), v.y + q.w * ty + (q.z * tx - q.x * tz), v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public static Quaternion Euler(Vector3 degrees)
        {
            const double half = Math.PI / 360.0;
            var qx = new Quaternion((float)Math.Sin(degrees.x * half), 0f, 0f, (float)Math.Cos(degrees.x * half));
            var qy = new Quaternion(0f, (float)Math.Sin(degrees.y * half), 0f, (float)Math.Cos(degrees.y * half));
            var qz = new Quaternion(0f, 0f, (float)Math.Sin(degrees.z * half), (float)Math.Cos(degrees.z * half));
            return Multiply(Multiply(qy, qx), qz);
        }

        public static Vector3 ToEuler(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double sinX = Math.Clamp(-2.0 * (y * z - x * w), -1.0, 1.0);
            double ax = Math.Asin(sinX), ay, az;
            if (Math.Abs(sinX) < 0.99999)
            {
                ay = Math.Atan2(2.0 * (x * z + y * w), 1.0 - 2.0 * (x * x + y * y));
                az = Math.Atan2(2.0 * (x * y + z * w), 1.0 - 2.0 * (x * x + z * z));
            }
            else
            {
                ay = Math.Atan2(-2.0 * (x * z - y * w), 1.0 - 2.0 * (y * y + z * z));
                az = 0.0;
            }
            return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
        }

        static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI % 360.0;
            if (d < 0.0) d += 360.0;
            return d >= 359.9999 ? 0f : (float)d;
        }

        /// <summary>The shortest rotation taking direction <paramref name="from"/> to <paramref name="to"/> (a half turn about z for opposite directions in the plane).</summary>
        public static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            from = Unit(from);
            to = Unit(to);
            float dot = from.x * to.x + from.y * to.y + from.z * to.z;
            if (dot < -0.99999f)
            {
                Vector3 axis = Math.Abs(from.z) < 0.9f ? new Vector3(0f, 0f, 1f) : Unit(new Vector3(0f, from.z, -from.y));
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            var cross = new Vector3(from.y * to.z - from.z * to.y, from.z * to.x - from.x * to.z, from.x * to.y - from.y * to.x);
            return Normalize(new Quaternion(cross.x, cross.y, cross.z, 1f + dot));
        }

        static Vector3 Unit(Vector3 v)
        {
            float n = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return n < 1e-9f ? new Vector3(0f, 0f, 0f) : new Vector3(v.x / n, v.y / n, v.z / n);
        }
    }
}

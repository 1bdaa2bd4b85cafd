// Stand-in of the Unity engine's Mathf, Random and LayerMask: only the members the game's scripts use. Not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static partial class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        /// <summary>1 for zero and positive values, -1 for negative ones.</summary>
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        /// <summary>Rounds half to even, as Unity does.</summary>
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>Wraps t into [0, length).</summary>
        public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        /// <summary>The shortest difference from <paramref name="current"/> to <paramref name="target"/>, in (-180, 180] degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            return delta > 180f ? delta - 360f : delta;
        }
        /// <summary>Goes from 0 up to length and back down as t grows.</summary>
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);

        /// <summary>One decimal, invariant culture: how Unity prints vector parts.</summary>
        internal static string Format(float f) => f.ToString("F1", CultureInfo.InvariantCulture);
    }

    /// <summary>Unity's random numbers; a test or host makes them repeatable with InitState.</summary>
    public static partial class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

        /// <summary>An int in [min, max); min when max is not above it.</summary>
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>A point inside the circle of radius 1, uniformly spread.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * Math.PI, radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    /// <summary>A bit set of the 32 layers, and the layer names.</summary>
    public partial struct LayerMask
    {
        private int mask;

        // Unity's built-in layers, then the game's own layers (named in its scripts) from 8 on.
        private static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Terrain", "Powerup", "Ignored", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
        };

        public int value { get => mask; set => mask = value; }

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };

        /// <summary>The layer's index, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) => layerName == null || layerName.Length == 0 ? -1 : Array.IndexOf(layerNames, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? layerNames[layer] : "";

        /// <summary>The mask with the bits of all the named layers set; unknown names are left out.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    result |= 1 << layer;
            }
            return result;
        }

        /// <summary>For a host or test: names layer <paramref name="layer"/> (0 to 31).</summary>
        public static void SetLayerName(int layer, string name) => layerNames[layer] = name ?? "";
    }
}

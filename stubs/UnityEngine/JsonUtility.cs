// Stand-in of the Unity engine's JsonUtility: Unity's field rules over System.Text.Json's reader and writer. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: public fields and [SerializeField] non-public fields (base class first), not static, readonly or
    /// [NonSerialized], no properties. Field types: primitives, strings, enums (as numbers), Vector2/3/4, Quaternion,
    /// Color(32), Rect (as their x/y/... members), nested [Serializable] classes and structs, List&lt;T&gt; and T[] of
    /// those. Missing keys keep the defaults, unknown keys are ignored, and serializable class, list and array fields
    /// are never null after a read. Objects without a parameterless constructor are made without calling one.
    /// </summary>
    public static partial class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly object Skip = new object();
        private static readonly Dictionary<string, string[]> EngineStructs = new Dictionary<string, string[]>
        {
            ["UnityEngine.Vector2"] = new[] { "x", "y" },
            ["UnityEngine.Vector3"] = new[] { "x", "y", "z" },
            ["UnityEngine.Vector4"] = new[] { "x", "y", "z", "w" },
            ["UnityEngine.Quaternion"] = new[] { "x", "y", "z", "w" },
            ["UnityEngine.Color"] = new[] { "r", "g", "b", "a" },
            ["UnityEngine.Color32"] = new[] { "r", "g", "b", "a" },
            ["UnityEngine.Rect"] = new[] { "x", "y", "width", "height" },
        };

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T value ? value : default;

        /// <summary>A new object of <paramref name="type"/> filled from the JSON object; null for null or empty text.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // This stub builds any requested type, engine objects included; Unity's FromJson
                // throws an ArgumentException for types derived from MonoBehaviour or
                // ScriptableObject instead of creating one.
                object target = Create(type);
                ReadInto(target, document.RootElement, 0);
                return target;
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options)) WriteObject(writer, obj, 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        // ---- which fields and types take part ----

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsOutside(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(field.FieldType)) yield return field;
                }
            }
        }

        /// <summary>Types of the runtime or of the engine stand-in itself: their own fields are never written.</summary>
        private static bool IsOutside(Type t) => t.Assembly == typeof(object).Assembly || t.Assembly == typeof(JsonUtility).Assembly;

        private static bool IsSimple(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;

        /// <summary>
        /// Fields whose type derives from Object fail this test, so they are left out of both
        /// reading and writing here, while Unity writes such a reference as an object holding its
        /// instance ID.
        /// </summary>
        private static bool IsCustom(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && !IsOutside(t) && !IsSimple(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);

        private static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        private static bool IsSerializable(Type t)
        {
            if (IsSimple(t) || EngineStructs.ContainsKey(t.FullName ?? "")) return true;
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            return IsCustom(t);
        }

        private static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        private static object Empty(Type t)
        {
            Type element = ElementType(t);
            if (t.IsArray) return Array.CreateInstance(element, 0);
            if (element != null) return Activator.CreateInstance(t);
            return Create(t);
        }

        // ---- reading ----

        private static void ReadInto(object target, JsonElement json, int depth)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                bool nested = IsCustom(field.FieldType) && !field.FieldType.IsValueType;
                if (nested && depth >= MaxDepth) continue;
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(field.Name, out JsonElement value))
                {
                    object read = Read(field.FieldType, value, depth);
                    if (read != Skip) field.SetValue(target, read);
                }
                if (field.FieldType != typeof(string) && !field.FieldType.IsValueType && field.GetValue(target) == null)
                {
                    object empty = Empty(field.FieldType);
                    if (nested) ReadInto(empty, default, depth + 1);
                    field.SetValue(target, empty);
                }
            }
        }

        private static object Read(Type t, JsonElement json, int depth)
        {
            JsonValueKind kind = json.ValueKind;
            if (kind == JsonValueKind.Undefined || kind == JsonValueKind.Null) return Skip;
            if (t == typeof(string)) return kind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (t == typeof(bool)) return kind == JsonValueKind.True || kind == JsonValueKind.False ? json.GetBoolean() : kind == JsonValueKind.Number ? json.GetDouble() != 0 : Skip;
            if (t.IsPrimitive || t.IsEnum) return Number(t, json);
            if (EngineStructs.TryGetValue(t.FullName ?? "", out string[] names))
            {
                if (kind != JsonValueKind.Object) return Skip;
                object box = Activator.CreateInstance(t);
                foreach (string name in names)
                {
                    if (!json.TryGetProperty(name, out JsonElement member)) continue;
                    FieldInfo field = t.GetField(name);
                    PropertyInfo property = field == null ? t.GetProperty(name) : null;
                    object read = Number(field?.FieldType ?? property.PropertyType, member);
                    if (read == Skip) continue;
                    if (field != null) field.SetValue(box, read); else property.SetValue(box, read);
                }
                return box;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                if (kind != JsonValueKind.Array) return Skip;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray())
                {
                    object read = Read(element, item, depth);
                    list.Add(read == Skip ? (element.IsValueType ? Activator.CreateInstance(element) : IsSimple(element) ? null : Empty(element)) : read);
                }
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (kind != JsonValueKind.Object) return Skip;
            object target = Create(t);
            ReadInto(target, json, depth + 1);
            return target;
        }

        private static object Number(Type t, JsonElement json)
        {
            Type underlying = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
            object value;
            if (json.ValueKind == JsonValueKind.Number)
            {
                if (underlying == typeof(float) || underlying == typeof(double)) value = json.GetDouble();
                else if (json.TryGetInt64(out long whole)) value = whole;
                else if (json.TryGetUInt64(out ulong big)) value = big;
                else value = Math.Truncate(json.GetDouble());
            }
            else if (json.ValueKind == JsonValueKind.String && (underlying == typeof(float) || underlying == typeof(double))
                && double.TryParse(json.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double special)) value = special;
            else return Skip;
            object converted = underlying == typeof(char) ? (char)Convert.ToInt64(value) : Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            return t.IsEnum ? Enum.ToObject(t, converted) : converted;
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                if (IsCustom(field.FieldType) && !field.FieldType.IsValueType && depth >= MaxDepth) continue;
                writer.WritePropertyName(field.Name);
                Write(writer, field.FieldType, field.GetValue(obj), depth);
            }
            writer.WriteEndObject();
        }

        private static void Write(Utf8JsonWriter writer, Type t, object value, int depth)
        {
            if (t == typeof(string)) writer.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool)) writer.WriteBooleanValue((bool)value);
            else if (t == typeof(float) || t == typeof(double)) WriteFloat(writer, Convert.ToDouble(value), t == typeof(float));
            else if (t.IsPrimitive || t.IsEnum)
            {
                if (t == typeof(ulong) || (t.IsEnum && Enum.GetUnderlyingType(t) == typeof(ulong))) writer.WriteNumberValue(Convert.ToUInt64(value));
                else writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (EngineStructs.TryGetValue(t.FullName ?? "", out string[] names))
            {
                writer.WriteStartObject();
                foreach (string name in names)
                {
                    FieldInfo field = t.GetField(name);
                    PropertyInfo property = field == null ? t.GetProperty(name) : null;
                    writer.WritePropertyName(name);
                    Write(writer, field?.FieldType ?? property.PropertyType, field != null ? field.GetValue(value) : property.GetValue(value), depth);
                }
                writer.WriteEndObject();
            }
            else if (ElementType(t) is Type element)
            {
                writer.WriteStartArray();
                if (value != null) foreach (object item in (IEnumerable)value) Write(writer, element, item, depth);
                writer.WriteEndArray();
            }
            else WriteObject(writer, value ?? Create(t), depth + 1);
        }

        /// <summary>Shortest round-trip digits, with ".0" on whole numbers as Unity writes them.</summary>
        private static void WriteFloat(Utf8JsonWriter writer, double value, bool single)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                writer.WriteStringValue(value.ToString(CultureInfo.InvariantCulture));
                return;
            }
            string text = single ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : value.ToString("R", CultureInfo.InvariantCulture);
            if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0) text += ".0";
            writer.WriteRawValue(text);
        }
    }
}

// Stand-in of the Unity engine's PlayerPrefs: typed values kept in memory and in a file under Application.persistentDataPath. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Every change is written at once to PlayerPrefs.json in Application.persistentDataPath, so values survive a
    /// restart; the file is read on first use and again whenever persistentDataPath has changed.
    /// </summary>
    public static partial class PlayerPrefs
    {
        private const string Int = "int", Float = "float", Text = "string";
        private static readonly object gate = new object();
        private static Dictionary<string, string[]> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string[]> Values()
        {
            string path = FilePath;
            if (values == null || path != loadedFrom)
            {
                // Prefs come from a JSON file under persistentDataPath here; Unity keeps them in a
                // per-platform store, such as the Windows registry.
                values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : new Dictionary<string, string[]>();
                loadedFrom = path;
            }
            return values;
        }

        private static string Get(string key, string kind)
        {
            lock (gate) return Values().TryGetValue(key, out string[] entry) && entry[0] == kind ? entry[1] : null;
        }

        private static void Set(string key, string kind, string value)
        {
            lock (gate)
            {
                Values()[key] = new[] { kind, value };
                // Every Set writes the whole file at once in this stub; Unity holds changes in
                // memory until Save or quitting.
                Write();
            }
        }

        private static void Write() => File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));

        public static void SetInt(string key, int value) => Set(key, Int, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, Float, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, Text, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, Int) is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, Float) is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, Text) ?? defaultValue;

        public static bool HasKey(string key)
        {
            lock (gate) return Values().ContainsKey(key);
        }

        public static void DeleteAll()
        {
            lock (gate) { Values().Clear(); Write(); }
        }

        public static void Save()
        {
            lock (gate) { Values(); Write(); }
        }
    }
}

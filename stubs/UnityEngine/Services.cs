// Stand-in of the Unity engine's services (Application, Screen, Input, Resources, TextAsset, WWW, Social): settable values, a scriptable input fake and a real HTTP GET to this machine. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, German = 15 }

    public static partial class Application
    {
        private static string _dataPath = Folder(Path.Combine(Path.GetTempPath(), "game-stand-in", "data"));
        private static string _persistentDataPath = Folder(Path.Combine(Path.GetTempPath(), "game-stand-in", "persistent"));

        /// <summary>Folders the game reads and writes under; settable, by default under the temp folder. Each is created when set.</summary>
        public static string dataPath { get => _dataPath; set => _dataPath = Folder(value); }
        public static string persistentDataPath { get => _persistentDataPath; set => _persistentDataPath = Folder(value); }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        private static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, J = 106, K = 107, L = 108, M = 109, N = 110,
        P = 112, Q = 113, S = 115, T = 116, V = 118, W = 119, X = 120, Y = 121, Z = 122, RightArrow = 275, LeftArrow = 276
    }

    /// <summary>A scriptable input fake: nothing is pressed unless a test fills these sets and values.</summary>
    public static partial class Input
    {
        /// <summary>Keys reported by GetKeyDown / GetKeyUp until a test removes them.</summary>
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
        /// <summary>Virtual buttons held (GetButton) and pressed (GetButtonDown).</summary>
        public static readonly HashSet<string> ButtonsHeld = new HashSet<string>(), ButtonsDown = new HashSet<string>();
        /// <summary>Virtual axis values by name; 0 when absent.</summary>
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);
        public static bool GetButton(string buttonName) => ButtonsHeld.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => ButtonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        private TextAsset(string text, byte[] bytes) { this.text = text; this.bytes = bytes; }
        public string text { get; }
        public byte[] bytes { get; }

        internal static TextAsset FromFile(string file) =>
            new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
    }

    public static partial class Resources
    {
        /// <summary>
        /// The file Resources/&lt;path&gt;.&lt;any extension&gt; beside the running program (AppContext.BaseDirectory)
        /// as a TextAsset; null if there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(full) + ".*")
                .Where(f => !f.EndsWith(".meta", StringComparison.Ordinal)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null && File.Exists(full)) file = full;
            return file == null ? null : TextAsset.FromFile(file);
        }
    }

    /// <summary>
    /// A real HTTP GET, sent to <see cref="Host"/> in place of the URL's own scheme and host; with no Host set no
    /// request is made, and the download ends at once with a no-network error.
    /// </summary>
    public partial class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string url;
        private readonly Task<string> request;

        /// <summary>host:port that every request goes to (this machine, set by the host); null: none is made.</summary>
        public static string Host { get; set; }

        public WWW(string url)
        {
            this.url = url;
            if (Host != null) request = client.GetStringAsync("http://" + Host + new Uri(url).PathAndQuery);
        }

        public string text => request != null && request.IsCompletedSuccessfully ? request.Result : "";
        public string error => request == null ? "No network in the engine stand-in: " + url + " was not requested"
            : request.IsFaulted ? request.Exception.GetBaseException().Message : null;
        public override bool keepWaiting => request != null && !request.IsCompleted;
    }

    /// <summary>The platform's games service: no screen opens; ShowAchievementsUI says so in the log and counts the requests.</summary>
    public static partial class Social
    {
        public static int AchievementsUIShown { get; private set; }

        public static void ShowAchievementsUI()
        {
            AchievementsUIShown++;
            Debug.Log("Social: the platform's achievements screen is shown");
        }
    }
}

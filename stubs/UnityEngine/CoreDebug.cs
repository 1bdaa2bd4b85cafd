// Stand-in of the Unity engine's Debug class: logs go to the console, one line each; drawing does nothing. Not Unity's code.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);

        /// <summary>The exception's type, message and first stack frames, on one line.</summary>
        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            string[] frames = Array.FindAll((exception.StackTrace ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
                frame => !frame.StartsWith("at System.Reflection.") && !frame.StartsWith("at InvokeStub_"));
            string where = frames.Length == 0 ? "" : " | " + string.Join(" | ", frames, 0, Math.Min(3, frames.Length));
            Write("[Exception] ", exception.GetType().Name + ": " + exception.Message + where);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(string prefix, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace('\n', ' '));
        }
    }
}

// Stand-in of the Unity engine's player loop and clock (Time): the host and tests step frames here. Not Unity's code.
using System;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float deltaTime => throw new NotImplementedException();
        public static float fixedDeltaTime { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public static float unscaledDeltaTime => throw new NotImplementedException();
        public static float time => throw new NotImplementedException();
        public static float unscaledTime => throw new NotImplementedException();
        public static float realtimeSinceStartup => throw new NotImplementedException();
        public static float timeScale { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public static int frameCount => throw new NotImplementedException();
    }

    /// <summary>
    /// What the engine does each frame, for the host and tests: Start for new behaviours, fixed steps
    /// (FixedUpdate, then the physics step), Update, coroutines, LateUpdate, end of frame (deferred
    /// destroys, scene loads).
    /// </summary>
    public static partial class EngineLoop
    {
        /// <summary>Frame length used by Frame() without an argument.</summary>
        public static float FrameTime { get; set; } = 1f / 60f;

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds of game time.</summary>
        public static void Frame(float deltaTime) => throw new NotImplementedException();
        public static void Frame() => Frame(FrameTime);
        /// <summary>Runs frames until <paramref name="seconds"/> of game time have passed.</summary>
        public static void Run(float seconds) => throw new NotImplementedException();
        /// <summary>Runs frames until the condition holds; false if it still fails after maxSeconds of game time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds) => throw new NotImplementedException();
        /// <summary>Destroys every object, forgets scenes and builders, and sets the clock to zero (between tests).</summary>
        public static void Reset() => throw new NotImplementedException();

        /// <summary>Raised once per fixed step, after every FixedUpdate, with the step length: the physics step hooks here.</summary>
        internal static event Action<float> FixedStep;
    }
}

// Stand-in of the Unity engine's animation and particles (Animator, Animation, ParticleSystem): they keep their values, nothing moves. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public partial class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }

    public partial class ParticleSystem : Component
    {
        public struct MainModule { public float duration; }
        public MainModule main = new MainModule { duration = 5f };
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

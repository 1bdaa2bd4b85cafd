// Stand-in of the Unity engine's audio (AudioSource, AudioClip, AudioListener): values only, nothing is played. Not Unity's code.
namespace UnityEngine
{
    public partial class AudioClip : Object { public float length { get; set; } }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public static partial class AudioListener { public static float volume { get; set; } = 1f; }
}

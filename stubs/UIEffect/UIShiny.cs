// Stand-in of UIEffect (Coffee.UIExtensions): nothing is drawn; UIShiny keeps whether it plays and loops.
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIShiny : BaseMeshEffect
    {
        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class ParameterTexture
    {
    }
}

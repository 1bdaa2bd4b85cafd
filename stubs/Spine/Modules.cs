// Stand-in of spine-unity's modules (Spine.Unity.Modules: SkeletonGhost; .AttachmentTools: skin unsharing and
// repacking): values only, nothing is drawn or packed. Own code, not Spine's.
using UnityEngine;

namespace Spine.Unity.Modules
{
    /// <summary>The ghost trail behind a skeleton; only its switch is kept.</summary>
    public class SkeletonGhost : MonoBehaviour
    {
        public bool ghostingEnabled = true;
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        /// <summary>A copy of the skeleton's skin that the skeleton alone uses.</summary>
        public static Skin UnshareSkin(this Skeleton skeleton, bool includeDefaultSkin, bool unshareAttachments, Spine.AnimationState state = null)
        {
            return new Skin(skeleton.Skin != null ? skeleton.Skin.name : "default");
        }
    }

    public static class AtlasUtilities
    {
        /// <summary>The skin under a new name. Nothing is packed: no material or texture is made, both come back null.</summary>
        public static Skin GetRepackedSkin(this Skin o, string newName, Shader shader, out Material outputMaterial, out Texture2D outputTexture)
        {
            outputMaterial = null;
            outputTexture = null;
            return new Skin(newName);
        }
    }
}

/*
 * On start, takes an unshared copy of the Spine skeleton's skin and repacks its attachments into
 * one runtime atlas and material using the assigned shader. It then applies the new skin and
 * reapplies the current animation so the display refreshes.
 */
using UnityEngine;
using Spine.Unity.Modules.AttachmentTools;

public class RepackOnStart : MonoBehaviour {

	[Header("Runtime Repack")]
	public Shader repackedShader;

	[Header("Do not assign")]
	public Texture2D runtimeAtlas;
	public Material runtimeMaterial;

	void Start () {
		var skeletonGraphic = GetComponent<Spine.Unity.SkeletonGraphic>();
		var skeleton = skeletonGraphic.Skeleton;

		var repackedSkin = skeleton.UnshareSkin(true, false, null);
		repackedSkin = repackedSkin.GetRepackedSkin("repacked", repackedShader, out runtimeMaterial, out runtimeAtlas);

		skeleton.SetSkin(repackedSkin);
		skeleton.SetToSetupPose();
		skeletonGraphic.AnimationState.Apply(skeleton);
	}
}

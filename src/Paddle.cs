using Spine.Unity;
using UnityEngine;

public class Paddle : MonoBehaviour
{
    [SpineAnimation()]
    public string animationName;
    SkeletonAnimation skeletonAnimation;
    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }


    void OnEnable()
    {
        // Frozen until something lands; TriggerJumpAnimation restores a nonzero speed.
        skeletonAnimation.timeScale = 0;

    }

    public void TriggerJumpAnimation()
    {
        if (skeletonAnimation == null)
        {
            // Covers calls made before Awake has run.
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }
        skeletonAnimation.timeScale = 0.7f;
        // Loop false: the bounce plays once.
        skeletonAnimation.AnimationState.SetAnimation(0, animationName, false);


    }

}

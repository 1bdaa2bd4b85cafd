// Stand-in of spine-unity (Spine.Unity: SkeletonAnimation, SkeletonGraphic, SkeletonUtility, the SpineAnimation
// attribute, Skeleton.SetColor): the components keep a skeleton and an animation state that runs on game time; nothing
// is drawn. Own code, not Spine's.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>A skeleton drawn in the world: its AnimationState advances by Time.deltaTime * timeScale each frame.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        [System.NonSerialized] public Skeleton skeleton;
        [System.NonSerialized] Spine.AnimationState state;
        public bool loop;
        public float timeScale = 1f;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        /// <summary>The clip on track 0; setting it plays that clip there with <see cref="loop"/>, unless it already plays so.</summary>
        public string AnimationName
        {
            get => AnimationState.GetCurrent(0)?.animation.name;
            set
            {
                TrackEntry current = AnimationState.GetCurrent(0);
                if (current == null || current.animation.name != value || current.loop != loop)
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        /// <summary>A fresh skeleton and state for this component (also for a copy made by Instantiate).</summary>
        void Initialize()
        {
            if (state == null || !ReferenceEquals(state.owner, this))
            {
                skeleton = new Skeleton();
                state = new Spine.AnimationState { owner = this };
            }
        }

        private void Awake()
        {
            Initialize();
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }

    /// <summary>A skeleton drawn in the UI: its AnimationState advances by Time.deltaTime each frame.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        [System.NonSerialized] Skeleton skeleton;
        [System.NonSerialized] Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        void Initialize()
        {
            if (state == null || !ReferenceEquals(state.owner, this))
            {
                skeleton = new Skeleton();
                state = new Spine.AnimationState { owner = this };
            }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
            state.Apply(skeleton);
        }
    }

    public static class SkeletonExtensions
    {
        /// <summary>Tints the whole skeleton.</summary>
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }
    }

    /// <summary>
    /// Marks a string field as a clip name, for the editor. It derives from PropertyAttribute with the fields of the
    /// game's Spine.Unity.SpineAttributeBase, which lives in the game's own assembly and so can't be its base here.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineAnimation : PropertyAttribute
    {
        public bool fallbackToTextField;
        public string dataField;
        public string startsWith;
        public bool includeNone;

        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }

    /// <summary>Keeps the bone constraints under it (the game's SkeletonUtilityConstraint registers on enable).</summary>
    public class SkeletonUtility : MonoBehaviour
    {
        internal readonly List<MonoBehaviour> constraints = new List<MonoBehaviour>();

        public void RegisterConstraint(MonoBehaviour constraint) => constraints.Add(constraint);

        public void UnregisterConstraint(MonoBehaviour constraint) => constraints.Remove(constraint);
    }

    /// <summary>A transform that follows a bone; without bones it keeps its own values.</summary>
    public class SkeletonUtilityBone : MonoBehaviour { }
}

#pragma warning disable 0219 // assigned but unused variables
using UnityEngine;

namespace Spine.Unity {
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;
		public abstract void DoUpdate();
		/// <summary>
		/// Registers with the nearest SkeletonUtility up the hierarchy; OnDisable unregisters from
		/// that same instance, so enable and disable calls pair up.
		/// </summary>
		protected virtual void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}
		protected virtual void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}
	}
}

using System;
using UnityEngine;

namespace Spine.Unity {

	/// <summary>
	/// All properties that are used by a specific attribute must be included as a public field on this attribute class.
	/// This data will also be used to define the default behaviour of the gui field. :)
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	abstract public class SpineAttributeBase : PropertyAttribute {
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	/// <summary>
	/// Derives from PropertyAttribute directly rather than SpineAttributeBase, so none of the
	/// shared fields above apply to it.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}

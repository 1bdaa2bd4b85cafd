using UnityEngine;

namespace FerrPoly2Tri
{
    public enum TriangulationMode
    {
        /// <summary>
        /// Unconstrained is 0 and so the value of an unset field.
        /// </summary>
        Unconstrained, Constrained, Polygon
    }
}

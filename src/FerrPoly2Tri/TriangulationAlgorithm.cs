namespace FerrPoly2Tri
{
    public enum TriangulationAlgorithm
    {
        /// <summary>
        /// DTSweep is the only member, so it is also the default value.
        /// </summary>
        DTSweep
    }
}

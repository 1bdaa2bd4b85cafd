namespace FerrPoly2Tri
{
    public enum Orientation
    {
        /// <summary>
        /// Collinear is a third case besides CW and CCW, and a switch on this enum needs a branch
        /// for it.
        /// </summary>
        CW, CCW, Collinear
    }
}

namespace Ferr
{
    public enum DataStringType
    {
        /// <summary>
        /// Explicit values keep Ordered at 0 and Named at 1 even if members move.
        /// </summary>
        Ordered = 0, Named = 1
    }
}

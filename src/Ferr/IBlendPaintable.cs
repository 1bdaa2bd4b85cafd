namespace Ferr
{
    /// <summary>
    /// Both callbacks receive the painter, so an implementer can tell which painter was selected or
    /// unselected.
    /// </summary>
    public interface IBlendPaintable
    {
        void OnPainterSelected(IBlendPaintType aPainter);
        void OnPainterUnselected(IBlendPaintType aPainter);
    }
}

/// <summary>
/// None sits at 2, between Skirt and InvertedClosed.
/// </summary>
public enum Ferr2DT_FillMode
{
    Closed,
    Skirt,
    None,
    InvertedClosed,
    FillOnlyClosed,
    FillOnlySkirt
}

/// <summary>
/// None (0) means no throttle. In MiniCarController, Right selects gear 1 and Left selects gear 0.
/// </summary>
public enum ECarInput
{
    None,
    Left,
    Right
}

/// <summary>
/// Gold is 0 here but 2 in EarningType, so numbers cannot be cast between them.
/// </summary>
public enum CurrencyType
{
    gold,
    diamond,
    shoeToken,
    hookToken,
    wheelToken
}

/// <summary>
/// Numbers follow declaration order, from bronze at 0 to premium at 3.
/// </summary>
public enum EChestType
{
    bronze,
    silver,
    gold,
    premium
}

/// <summary>
/// Numbers start at 1 and are explicit, so reordering entries keeps stored values valid.
/// </summary>
public enum EarningType
{
    character = 1,
    gold = 2,
    diamond = 3,
    runToken = 4,
    ropeToken = 5,
    carToken = 6,
    randomTokenMax = 7,
    randomGoldMax = 8,
    randomDiamondMax = 9,
    woodenChest = 10,
    silverChest = 11,
    goldenChest = 12
}

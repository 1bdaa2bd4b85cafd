/// <summary>
/// Maps chest and earning enum values to TextMeshPro inline sprite tags of the form
/// &lt;sprite=N&gt;, so icons can be embedded in text. Chest types use indices 6 to 8 and earning
/// types use 0 to 5. An unmatched chest type yields an empty string, and an unmatched earning type
/// yields "invalid". The chest-content variant also covers the random maximum earnings: it reuses
/// the gold and diamond icons and joins indices 2, 3 and 4 for the token maximum. GetGameModeColor
/// returns an empty string for every input.
/// </summary>
public static class TextIconConverter
{
    public static string EChestTypeToString(EChestType chestType)
    {
       switch(chestType)
       {
           case EChestType.bronze:
                return "<sprite=6>";
            case EChestType.silver:
                return "<sprite=7>";
            case EChestType.gold:
                return "<sprite=8>";
       }
       return "";
    }

    public static string EarningTypeToString(EarningType earningType)
    {
       switch (earningType)
        {
            case EarningType.gold:
                return "<sprite=0>";
            case EarningType.diamond:
                return "<sprite=1>";
            case EarningType.ropeToken:
                return "<sprite=2>";
            case EarningType.runToken:
                return "<sprite=3>";
            case EarningType.carToken:
                return "<sprite=4>";
            case EarningType.character:
                return "<sprite=5>";
        }
        return "invalid";
    }

    public static string EarningTypeToChestContentMaxString(EarningType earningType)
    {
   switch (earningType)
        {
            case EarningType.gold:
            return "<sprite=0>";
                
            case EarningType.diamond:
                return "<sprite=1>";
                
            case EarningType.ropeToken:
                return "<sprite=2>";
                
            case EarningType.runToken:
                return "<sprite=3>";
            
            case EarningType.carToken:
                return "<sprite=4>";
       
            case EarningType.character:
                return "<sprite=5>";
            
            case EarningType.randomGoldMax:
            return "<sprite=0>";
                
            case EarningType.randomDiamondMax:
                return "<sprite=1>";
                
            case EarningType.randomTokenMax:
                return "<sprite=2><sprite=3><sprite=4>";
        }
        return "invalid";
    }

    public static string GetGameModeColor(GameType gameType)
    {
        return "";
    }
}

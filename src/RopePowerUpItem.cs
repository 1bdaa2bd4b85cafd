/// <summary>
/// Rope power-up scene item type; adds no members to PowerUpItem.
/// </summary>
public class RopePowerUpItem : PowerUpItem
{
   
}

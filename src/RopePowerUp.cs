/// <summary>
/// Rope power-up base type; declares nothing beyond PowerUp.
/// </summary>
public class RopePowerUp : PowerUp {


}

/// <summary>
/// Init registers its own PowerUp component; Execute applies the RopeRocket effect to the owning
/// player.
/// </summary>
public class RopeRocketPowerUp : PowerUp {
 
    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        FunRaceGameController.Instance.GetPlayerWithID(ownerID).ApplyPowerUpUsage(PowerUpType.RopeRocket, null);
    }

    public override void Init()
    {
        SetPowerUp(GetComponent<PowerUp>());
    }
}

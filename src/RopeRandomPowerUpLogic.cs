/*
 * Builds the rope-mode power-up pools from the weight config. For each index from 1 to 4 it turns
 * the configured first-half and second-half ratios into weighted entries and registers one pool
 * per half. Rope teleport is the only power-up reported as unavailable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RopeRandomPowerUpLogic: RandomPowerUpLogic
{
    public override void SetupLogic(int playerCount)
    {
        base.SetupLogic(playerCount);
        var ratios = PowerupWeightConfig.Instance.GetRatiosByGameMode(GameType.Rope);
        // Indices run from 1 to 4 inclusive, not from 0, and each one is passed as is to both the
        // config lookup and SetupPool.
        for (int i = 1; i <= 4; i++)
        {
            var Ratio = ratios.GetRatiosByIndex(i);
            var firstContainer = new List<PowerUpWeightContainer>();
            var secondContainer = new List<PowerUpWeightContainer>();

            foreach (var powerUp in Ratio.firstHalfRatios)
            {
                // pwrID is cast straight to PowerUpType, so config IDs must equal the enum's
                // numeric values.
                PowerUpWeightContainer container = new PowerUpWeightContainer() { powerUpType = (PowerUpType)powerUp.pwrID, Weight = powerUp.ratio };
                firstContainer.Add(container);
            }
            foreach (var powerUp in Ratio.secondHalfRatios)
            {
                PowerUpWeightContainer container = new PowerUpWeightContainer() { powerUpType = (PowerUpType)powerUp.pwrID, Weight = powerUp.ratio };
                secondContainer.Add(container);
            }
            // The flag chooses the first-half pool (true) or the second-half pool (false) for this
            // index.
            SetupPool(i, firstContainer, true);
            SetupPool(i, secondContainer, false);

        }
    }

    public override bool CheckPowerUpAvailability(PowerUpType powerUpType)
    {
        if (powerUpType == PowerUpType.RopeTeleport)
            return false;
        return true;
    }

}

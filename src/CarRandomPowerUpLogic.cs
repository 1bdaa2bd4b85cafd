/*
 * Fills the car game's power-up pools. After the base setup, it reads the car-mode ratios and, for
 * each platform, turns the first-half and second-half entries into weighted containers handed to
 * SetupPool. It also refuses the car teleport power-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarRandomPowerUpLogic : RandomPowerUpLogic
{
    public override void SetupLogic(int playerCount)
    {
        base.SetupLogic(playerCount);

        //Repeat for every platform
        PowerupWeightConfig.PositionRatios powerUpRatios = PowerupWeightConfig.Instance.GetRatiosByGameMode(GameType.Car);
        // Platforms are numbered from 1 to 4, and all four are set up whatever playerCount is.
        for (int platformIndex = 1; platformIndex <= 4; platformIndex++)
        {
            PowerupWeightConfig.PowerupRatios powerupRatioForPlatform = powerUpRatios.GetRatiosByIndex(platformIndex);
            List<PowerUpWeightContainer> firstHalfPowerups = new List<PowerUpWeightContainer>();
            List<PowerUpWeightContainer> secondHalfPowerups = new List<PowerUpWeightContainer>();

            foreach (var powerup in powerupRatioForPlatform.firstHalfRatios)
            {
                // pwrID is cast straight to PowerUpType, so the ids in the config must match the
                // enum's values. The ratio becomes the weight.
                PowerUpWeightContainer container = new PowerUpWeightContainer()
                {
                    powerUpType = (PowerUpType)powerup.pwrID,
                    Weight = powerup.ratio
                };
                firstHalfPowerups.Add(container);
            }
            foreach (var powerup in powerupRatioForPlatform.secondHalfRatios)
            {
                PowerUpWeightContainer container = new PowerUpWeightContainer()
                {
                    powerUpType = (PowerUpType)powerup.pwrID,
                    Weight = powerup.ratio
                };
                secondHalfPowerups.Add(container);
            }

            // The bool tells SetupPool which half the list belongs to: true goes with the
            // first-half list and false with the second.
            SetupPool(platformIndex, firstHalfPowerups, true);
            SetupPool(platformIndex, secondHalfPowerups, false);
        }


    }


    /// <summary>
    /// Only CarTeleport is refused; every other type returns true.
    /// </summary>
    public override bool CheckPowerUpAvailability(PowerUpType powerUpType)
    {
        if (powerUpType == PowerUpType.CarTeleport)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}

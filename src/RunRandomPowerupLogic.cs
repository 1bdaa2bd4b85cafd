/*
 * Builds the Run mode power-up pools. It runs the base setup, then reads the Run ratios from the
 * shared weight config. For each index 1 to 4, it turns the first-half and second-half ratio
 * entries into weight containers and passes them to SetupPool with a true or false flag.
 * CheckPowerUpAvailability keeps RunTeleport out and allows every other type.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunRandomPowerUpLogic : RandomPowerUpLogic
{
    public RunRandomPowerUpLogic() { }

    public override void SetupLogic(int playerCount)
    {
        base.SetupLogic(playerCount);

        var config = PowerupWeightConfig.Instance;
        PowerupWeightConfig.PositionRatios raceRatios = config.GetRatiosByGameMode(GameType.Run);

        for (int i = 1; i <= 4; i++)
        {
            var ratiosByIndex = raceRatios.GetRatiosByIndex(i);
            List<PowerUpWeightContainer> firstHalfList = new List<PowerUpWeightContainer>();
            List<PowerUpWeightContainer> secondHalfList = new List<PowerUpWeightContainer>();
            // Each entry's pwrID is cast straight to PowerUpType and its ratio becomes the weight,
            // so each list keeps the config's order and any duplicates.
            foreach(var powerup in ratiosByIndex.firstHalfRatios)
            {
                PowerUpWeightContainer tmp = new PowerUpWeightContainer
                {
                    powerUpType = (PowerUpType)powerup.pwrID,
                    Weight = powerup.ratio
                };
                firstHalfList.Add(tmp);
            }
            foreach (var powerup in ratiosByIndex.secondHalfRatios)
            {
                PowerUpWeightContainer tmp = new PowerUpWeightContainer
                {
                    powerUpType = (PowerUpType)powerup.pwrID,
                    Weight = powerup.ratio
                };
                secondHalfList.Add(tmp);
            }

            SetupPool(i, firstHalfList, true);
            SetupPool(i, secondHalfList, false);
        }
    }


    public override bool CheckPowerUpAvailability(PowerUpType powerUpType)
    {
        if(powerUpType == PowerUpType.RunTeleport)
        {
            return false;
        }

        return true;
    }
}

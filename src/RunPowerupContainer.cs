/*
 * Holds the run-mode power-up choices and picks one of them at random, falling back to RunSpeeder
 * when none are set.
 */
using UnityEngine;
public struct RunPowerupContainer
{
    PowerUpType[] _runPowerups;
    public bool _hasPowerups;

    public void SetPowerUpType(PowerUpType[] powerups)
    {
        _runPowerups = powerups;
        // This flag is only ever set to true; an empty array leaves it as it was.
        if (_runPowerups.Length > 0)
        {
            _hasPowerups = true;
        }
    }
    public PowerUpType GetRunPowerup(byte level)
    {
        PowerUpType powerUpType = PowerUpType.RunSpeeder;
        if (_runPowerups != null && _runPowerups.Length > 0)
        {
            // The max bound of Random.Range for ints is exclusive, so every index is valid.
            powerUpType = _runPowerups[Random.Range(0, _runPowerups.Length)];
        }
        return powerUpType;
    }

}

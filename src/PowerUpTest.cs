/*
 * Test helper that fires one power-up type for every player in the game, passing each player's own
 * ID as the user and 0 as the last argument.
 */
using FunRaceGame;
using UnityEngine;

/// <summary>
/// for test purpose
/// </summary>
public class PowerUpTest : MonoBehaviour
{
    protected void UseTestPowerUp(PowerUpType powerUpType)
    {
        var players = FunRaceGameController.Instance.players;

        for (int i = 0; i < players.Count; i++)
        {
            BasePowerupManager.Instance.UsePowerUp(powerUpType,players[i].playerID,0);
        }
    }
}

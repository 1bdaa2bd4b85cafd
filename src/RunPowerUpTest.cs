/*
 * On-screen debug row of buttons, drawn through Unity's immediate-mode GUI. Each button fires one
 * run power-up type on every player via UseTestPowerUp. Buttons sit in a single horizontal group
 * with 2-pixel gaps.
 */
using UnityEngine;
using FunRaceGame;

public class RunPowerUpTest : PowerUpTest {

    private void OnGUI ()
    {
        GUILayout.BeginHorizontal();

        // GUILayout.Button returns true only in the event pass where it is clicked, so a click
        // fires the power-up once even though OnGUI runs several times per frame.
        if (GUILayout.Button("Speeder"))
        {
            UseTestPowerUp(PowerUpType.RunSpeeder);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Mine"))
        {
            UseTestPowerUp(PowerUpType.RunMine);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Freeze"))
        {
            UseTestPowerUp(PowerUpType.RunFreeze);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Shield"))
        {
            UseTestPowerUp(PowerUpType.RunShield);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Teleport"))
        {
            UseTestPowerUp(PowerUpType.RunTeleport);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Lightning"))
        {
            UseTestPowerUp(PowerUpType.RunLightning);
        }


        GUILayout.Space(2);

        if (GUILayout.Button("Magnet"))
        {
            UseTestPowerUp(PowerUpType.RunMagnet);
        }


        GUILayout.Space(2);

        if (GUILayout.Button("JetPack"))
        {
            UseTestPowerUp(PowerUpType.RunRocket);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Saw"))
        {
            UseTestPowerUp(PowerUpType.RunSaw);
        }

        GUILayout.Space(2);

        if (GUILayout.Button("Missile"))
        {
            UseTestPowerUp(PowerUpType.RunMissile);
        } 

        GUILayout.Space(2);

        // Must pair with BeginHorizontal, or IMGUI reports a layout mismatch.
        GUILayout.EndHorizontal();
    }
}

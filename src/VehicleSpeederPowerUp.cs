/*
 * Speed-boost power-up for cars. Execute only applies the CarSpeeder usage to the owner. The class
 * also holds coroutine helpers: one pushes the car body and wheels forward by a mass-scaled force,
 * and another raises engine torque in steps.
 */
using UnityEngine;
using System.Collections;

public class VehicleSpeederPowerUp : PowerUp
{
    public override void Execute(int ownerID , int powerupID , float reactionTime)
    {
        BasePlayer targetPlayer = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
        targetPlayer.ApplyPowerUpUsage(PowerUpType.CarSpeeder, null);
    }

    private void SpeedUp(int id)
    {
        float wait = 2;
        object[] parameters = { id, wait};
        // Starts the coroutine by name, with its arguments packed as object[] {id, wait}, so it
        // can also be stopped by name.
        StartCoroutine("ApplyForce", parameters);
    }

    IEnumerator ApplyForce(object[] parameters)
    {
        int id = (int) parameters[0];
        float wait = (float) parameters[1];
        VehiclePlayer player = FunRaceGameController.Instance.GetPlayerWithID(id) as VehiclePlayer;
        float tempEngineTorque = player.EngineTorque;
        float nitro = 300;

        if (player.GetIsAlive())
        {
            // The force is transform.right × 300 × mass, so every car gets the same velocity
            // change regardless of weight. Each wheel's body receives the same force.
            player.ObjectRigidbody.AddForce(player.transform.right * nitro * player.GetMass());
            foreach (Wheel wheel in player._wheels)
            {
                wheel.GetRigidbody2D().AddForce(player.transform.right * nitro * player.GetMass());
            }

            FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.speeder, transform.position);
        }
        // Nothing follows the wait, so it only keeps the coroutine alive for 2 s.
        yield return new WaitForSeconds(wait);
    }

    IEnumerator SpeedUp(VehiclePlayer player)
    {
        float acceleration = 250;
        int speedUpSteps = 10;

        // Ten steps of +250 every 0.01 s raise EngineTorque by 2500 in total, and nothing here
        // lowers it again.
        for (int i = 0; i < speedUpSteps; i++)
        {
            player.EngineTorque += acceleration;
            yield return new WaitForSeconds(.01f);
        }
    }

}

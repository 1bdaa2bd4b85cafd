/*
 * Rope version of the rocket. It shows the hot-shoes visual and pushes with (800, 600) while
 * enlarged or (400, 300) otherwise. It always plays the sound, with no alive check and no
 * motion-state change.
 */
using FunRaceSounds;
using UnityEngine;

public class RopeRocketPowerUpComponent : RocketPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopeRocket;
    }

    public override void AddRocketForceToThePlayer()
    {
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.hotShoes));
        if (playerReference.IsSizeChanged)
        {
            playerReference.ObjectRigidbody.AddForce(new Vector2(800, 600));
        }
        else
        {
            playerReference.ObjectRigidbody.AddForce(new Vector2(400, 300));
        }
        AudioController.Instance.PlaySound(SoundTypes.jetpack,playerReference.objectTransform.position);
    }
}

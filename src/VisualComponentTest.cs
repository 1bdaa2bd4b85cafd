/*
 * Keyboard harness for the controlling player's visual effects. Each key sends one
 * VisualComponentArgs for one effect. Z, X, V and E switch their effect on when pressed and off
 * when released; the other keys fire once on press. The player is fetched once in Start, so one
 * must exist when this object starts.
 */
using UnityEngine;

public class VisualComponentTest : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; Update uses it every frame without a null check.
    /// </summary>
    private BasePlayer player;

    void Start()
    {
        player = FunRaceGameController.Instance.GetControllingPlayer();
    }

    void Update()
    {
        // Holding Z keeps the shield effect on until the key comes up.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.shield, true));
        }

        if (Input.GetKeyUp(KeyCode.Z))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.shield, false));
        }

        // X pairs freeze on with freeze off at release, like Z.
        if (Input.GetKeyDown(KeyCode.X))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.freeze, true));
        }

        if (Input.GetKeyUp(KeyCode.X))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.freeze, false));
        }

        // Reborn is sent with only a float argument, 1, and has no release message.
        if (Input.GetKeyDown(KeyCode.C))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.reborn, 1f));
        }

        // V holds the alive effect on while pressed.
        if (Input.GetKeyDown(KeyCode.V))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.alive, true));
        }

        if (Input.GetKeyUp(KeyCode.V))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.alive, false));
        }

        // Teleport takes both a flag and a float, 1, and is never switched off here.
        if (Input.GetKeyDown(KeyCode.B))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.teleport, true, 1f));
        }

        // Tornado takes a float only, like reborn.
        if (Input.GetKeyDown(KeyCode.N))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado, 1f));
        }

        // Fall, death, dust, shocked, strike, explosion, size and shoe effects pass null and have
        // no matching off message.
        if (Input.GetKeyDown(KeyCode.M))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.fallEffect, null));
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
        }

        // Ghost, rocket and lightning orb use the flag-and-float form with 1.
        if (Input.GetKeyDown(KeyCode.J))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect, true, 1f));
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.rocket, true, 1f));
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.lightningOrb, true, 1f));
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.shocked, null));
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.lightningStrike, null));
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
        }

        // E holds slide on until released, the fourth press/release pair.
        if (Input.GetKeyDown(KeyCode.E))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.slide, true));
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.slide, false));
        }

        // T sends changeSize with a null argument, once per press.
        if (Input.GetKeyDown(KeyCode.T))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.changeSize, null));
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.hotShoes, null));
        }
    }
}

/*
 * Runs the propeller effect: Execute packs the owner id and reaction time and starts a coroutine
 * that plays the environment effect, waits for the reaction time, then hits the locally controlled
 * player if the owner can hit them. Afterwards AI players get the effect applied locally and,
 * depending on room type, either have the hit recorded in GameFlowInfo or receive a hit message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropellerPowerUp : RopePowerUp {
    public override void Execute(int ownerID, int powerupID, float reactionTime) {
        AddPropForceToPlayers(ownerID, reactionTime);
    }

    void AddPropForceToPlayers(int id, float reactionTime) {
        object[] parameters = new object[2];
        parameters[0] = id;
        parameters[1] = reactionTime;

        // The coroutine unboxes [0] as int and [1] as float, so these boxed types must match.
        StartCoroutine("ApplyPropForceToPlayers", parameters);
    }

    public override void Init() {
        SetPowerUp(GetComponent<PowerUp>());
    }

    public override void Deactivate() {
    }
    
    IEnumerator ApplyPropForceToPlayers(object[] valueArray) {
        int id = (int)valueArray[0];
        float reactionTime = (float)valueArray[1];

        // The target is the controlling player, and IsHittable is checked only after the wait, so
        // it reflects the player's state at that moment.
        RopePlayer player = FunRaceGameController.Instance.GetPlayerWithID(FunRaceGameController.Instance.ControllingPlayerId) as RopePlayer;
        EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.RopePropeller, reactionTime);
        yield return new WaitForSeconds(reactionTime);

        if (player.IsHittable(id)) {
            player.ApplyPowerUpUsage(PowerUpType.RopePropeller);
            player.SendHitMessage(PowerUpType.RopePropeller, id, 0);

            player.AddEffectedPowerUp(this);
            GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopePropeller);
        }

        // Bots are processed whether or not the local player was hit.
        CheckForBotPlayers(id);
    }

    void CheckForBotPlayers(int id) {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            if (player.isAIPlayer) {
                if (player.IsHittable(id)) {
                    player.ApplyPowerUpUsage(PowerUpType.RopePropeller);
                    player.AddEffectedPowerUp(this);

                    // Full-bot rooms record the hit in game flow, and one-bot rooms send a hit
                    // message instead; any other room type only applies the effect locally.
                    if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot) {
                        GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopePropeller);
                    }
                    else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot) {
                        player.SendHitMessage(PowerUpType.RopePropeller, id, 0);
                    }
                }
            }
        }
    }
}

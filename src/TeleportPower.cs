/*
 * Teleports a racer onto the racer one rank ahead: after a teleport visual and a 0.5 s wait, the
 * racer takes that racer's position and rotation, sliding first if the target spot lacks headroom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportPower : PowerUp
{
	public override void Init()
	{
		SetPowerUp(GetComponent<PowerUp>());
	}

    public override void Execute(int ownerID, int powerupID, float reactionTime)
	{
        float waitTime = 0.5f;
        // StartCoroutine by name takes a single argument, so owner ID and wait time are packed
        // into one array.
        object[] parameters = { ownerID, waitTime };

        StartCoroutine("ExecuteTeleport", parameters);
	}

    private IEnumerator ExecuteTeleport(object[] parameters)
    {
        int ownerID = (int) parameters[0];
        float waitTime = (float) parameters[1];

        Player player = FunRaceGameController.Instance.GetPlayerWithID(ownerID) as Player;
        List<BasePlayer> players = FunRaceGameController.Instance.players;

        // A racer at rank 1 or not alive does nothing.
        if (player.GetIsAlive() && player.Rank > 1)
        {
            for (int i = 0; i < players.Count; i++)
            {
                // Only the first racer at rank one better that has not reached the end point is
                // used; the loop breaks after it even if no move happens.
                if (players[i].Rank == (player.Rank - 1) && !players[i].IsReachedEndPoint)
                {
                    player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.teleport, new object[] { true, waitTime }));

                    yield return new WaitForSeconds(waitTime);

                    // Positions are compared after the wait, so if the owner has already passed
                    // the target it stays where it is.
                    if (player.objectTransform.position.x < players[i].objectTransform.position.x)
                    {
                        if (IsSlidingNeed(player, players[i].objectTransform.position))
                        {
                            player.Slide();
                        }

                        player.objectTransform.position = players[i].transform.position;
                        player.objectTransform.eulerAngles = players[i].transform.eulerAngles;
                    }
                    break;
                }
            }
        }
    }

    private bool IsSlidingNeed(Player player, Vector3 futurePosition)
    {
        // Casts upward from half the collider width behind the target position, for the collider
        // height, against layer mask lm; a hit means too little headroom, so the player slides.
        RaycastHit2D hit = Physics2D.Raycast(futurePosition - new Vector3(player.colliderWidth / 2, 0, 0), Vector2.up, player.colliderHeight, player.lm);

        if (hit.collider != null)
        {
            return true;
        }
        return false;
    }
}

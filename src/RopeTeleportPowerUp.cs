/*
 * Moves the owner next to the racer ranked one place ahead. Execute starts a named coroutine that
 * plays the teleport visual and waits 0.5 seconds. If the owner is still behind that racer, the
 * coroutine moves the owner to its position and rotation and cuts the rope.
 */
using System.Collections;
using UnityEngine;

public class RopeTeleportPowerUp : PowerUp
{
    public LayerMask AllowedLayer;
    public override void Init()
    {
        SetPowerUp(GetComponent<PowerUp>());
    }
    public override void Execute(int ownerID, int powerupID, float reactionTime) {
        float waitTime = .5f;
        // A coroutine started by name takes a single argument, so the owner ID and the wait time
        // are passed in an object array.
        StartCoroutine("ExecuteTeleport", new object[] { ownerID, waitTime });
    }

    private IEnumerator ExecuteTeleport(object[] parameters) {

        int ownerID = (int)parameters[0];
        float waitTime = (float)parameters[1];

        RopePlayer player = FunRaceGameController.Instance.GetPlayerWithID(ownerID) as RopePlayer;
        var players = FunRaceGameController.Instance.players;
        

        if (player.GetIsAlive()) {
            if (player.Rank > 1) {
                for (int i = 0; i < players.Count; i++) {
                    // Only the first racer at Rank - 1 that hasn't reached the end is used; for
                    // example an owner in 3rd place targets 2nd. The loop ends after it even if no
                    // move happens.
                    if (players[i].Rank == player.Rank - 1 && !players[i].IsReachedEndPoint) {
                        player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.teleport, new object[] { true, waitTime }));
                        yield return new WaitForSeconds(waitTime);
                        if (player.objectTransform.position.x < players[i].objectTransform.position.x) {
                            SetPlayerFuturePosition(player, players[i].transform.position);
                            player.objectTransform.eulerAngles = players[i].transform.eulerAngles;
                            player.CutTheRope();
                        }
                        break;
                    }
                }
            }
        }
    }

    private void SetPlayerFuturePosition(RopePlayer player, Vector3 futurePosition)
    {
        // A resized player is moved, lifted by half its collider height, only when a 2-unit
        // downward linecast on AllowedLayer hits nothing; on a hit the player stays where it is.
        if (player.IsSizeChanged)
        {
            RaycastHit2D hit2D = Physics2D.Linecast(futurePosition, futurePosition - new Vector3(0, 2f, 0), AllowedLayer);
            
            
            Debug.DrawLine(futurePosition, futurePosition-new Vector3(0,2,0), Color.cyan);

            if(hit2D != true)
                player.objectTransform.position = futurePosition + new Vector3(0,player.colliderHeight/2,0);
        }
        
        else    player.objectTransform.position = futurePosition;
    }
}

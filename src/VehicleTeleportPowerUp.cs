/*
 * Teleport power-up that moves a car onto the car one rank ahead. Execute starts a named coroutine
 * that finds the first unfinished player at rank − 1, shows the teleport effect and waits 0.5 s.
 * If the user is still behind, it places the car at the target's position, lifted when ground is
 * close. It then tilts the car to the ground's slope under the target and repositions its wheels.
 * The AllowedLayer mask limits all ground raycasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleTeleportPowerUp : VehiclePowerUp
{
    public LayerMask AllowedLayer;

    public override void Execute(int ownerID , int powerUpID , float reactionTime)
    {
        Teleport(ownerID);
    }

    private void Teleport(int id)
    {
        float wait = .5f;
        object[] parameters = { id, wait};
        // Arguments travel as object[] {id, wait}. Both waits in ApplyForce use 0.5 s.
        StartCoroutine("ApplyForce",parameters);
    }

    public override void Init()
    {
        SetPowerUp(this.GetComponent<VehiclePowerUp>());
    }

    IEnumerator ApplyForce(object[] parameters)
    {
        int id = (int) parameters[0];
        float wait = (float) parameters[1];
        
        VehiclePlayer player = FunRaceGameController.Instance.GetPlayerWithID(id) as VehiclePlayer;
        List<BasePlayer> players = FunRaceGameController.Instance.players;

        // The leader, and any dead player, do nothing.
        if (player.GetIsAlive() && player.Rank > 1)
        {
            for (int i = 0; i < players.Count; i++)
            {
                // Only the first unfinished player at rank − 1 is used. The break below fires even
                // when no move happens.
                if (players[i].Rank == player.Rank - 1 && !players[i].IsReachedEndPoint)
                {
                    player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.teleport, true,wait));
                    yield return new WaitForSeconds(wait);

                    // The move is skipped if the user has passed the target during the 0.5 s
                    // effect.
                    if (player.objectTransform.position.x < players[i].objectTransform.position.x)
                    {
                        Vector3 position = players[i].objectTransform.position;
						// The result is a Vector2, so the position's z becomes 0 when converted
						// back to Vector3.
						position = CalculateSuitableTeleportPosition(players[i]);
                        player.objectTransform.position = position;
                        player.objectTransform.eulerAngles = new Vector3(0,0,GetAngleAfterTeleport(players[i].objectTransform.position));

						// Wheels are placed separately from the body at the new position and
						// angle, using the body's new z rotation.
						for (int j = 0; j < player._wheels.Count; j++) {
							player._wheels[j].SetPosition(position,player.objectTransform.eulerAngles.z);
						}
                    }
                    break;
                }
            }
        }
        yield return new WaitForSeconds(wait);
    }

    private float GetAngleAfterTeleport(Vector2 futurePosition)
    {
        // Looks up to 2 units straight down for ground. With no hit, the car is set level at 0°.
        RaycastHit2D ray = Physics2D.Raycast(futurePosition, Vector2.down, 2f, AllowedLayer);
        if (ray.collider != null)
        {
            float groundAngle = GetAngle(Vector2.up , ray.normal);
            return groundAngle;
        }

        return 0;
    }

    float GetAngle(Vector2 v1, Vector2 v2)
    {
        // The sign of the 2D cross product makes the angle positive when v2 lies counterclockwise
        // from v1. Example: up (0,1) and a normal tilted to (−0.5, 0.866) give 0·0.866 − 1·(−0.5)
        // = 0.5, so the result is +30°.
        float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
        return Vector2.Angle(v1, v2) * sign;
    }

    private Vector2 CalculateSuitableTeleportPosition(BasePlayer targetPlayer)
    {
        Vector3 futureTeleportPosition = targetPlayer.objectTransform.position;
        
        // If ground lies within 2 units below the target's position, the car is raised 1 unit to
        // avoid landing inside it.
        RaycastHit2D result = Physics2D.Linecast(futureTeleportPosition,futureTeleportPosition  + new Vector3(0,-2,0),AllowedLayer);
        if(result.collider!=null){
            futureTeleportPosition.y += 1;
        }
        return futureTeleportPosition;
    }

	/// <summary>
	/// Estimates where each of the teleported car's first two wheels would sit around the target's
	/// position, then casts 5 units down under each one. The whole car is raised 2 units if either
	/// wheel would overlap the ground.
	/// </summary>
	private Vector3 CalculateSuitableTeleportPosition(VehiclePlayer teleportedPlayer, VehiclePlayer targetPlayer)
	{
        // The left wheel adds DistanceFromCenter.x and the right wheel subtracts its own, so
        // _wheels must contain at least two entries.
        Vector2 wheelFutureLeftPosition =  new Vector2(targetPlayer.objectTransform.position.x + teleportedPlayer._wheels[0].DistanceFromCenter.x,
                                                        targetPlayer.objectTransform.position.y - teleportedPlayer._wheels[0].DistanceFromCenter.y);

		Vector2 wheelFutureRightPosition =  new Vector2(targetPlayer.objectTransform.position.x - teleportedPlayer._wheels[1].DistanceFromCenter.x,
                                                        targetPlayer.objectTransform.position.y - teleportedPlayer._wheels[1].DistanceFromCenter.y);

		float wheelLeftRadius = teleportedPlayer._wheels[0].GetRadius();
        float wheelRightRadius = teleportedPlayer._wheels[1].GetRadius();

        float rayYLength = 5;

        RaycastHit2D wheelLeftRatHit =  Physics2D.Linecast(wheelFutureLeftPosition, wheelFutureLeftPosition - new Vector2(0,rayYLength), AllowedLayer);
        Debug.DrawLine(wheelFutureLeftPosition, wheelFutureLeftPosition - new Vector2(0,rayYLength), Color.cyan);

        RaycastHit2D wheelRightRatHit = Physics2D.Linecast(wheelFutureRightPosition, wheelFutureRightPosition - new Vector2(0, rayYLength), AllowedLayer);
        Debug.DrawLine(wheelFutureRightPosition, wheelFutureRightPosition - new Vector2(0, rayYLength), Color.cyan);

        bool isLeftPositionSuitable = IsPositionSuitable(wheelFutureLeftPosition , wheelLeftRadius ,wheelLeftRatHit);
        bool isRightPositionSuitable = IsPositionSuitable(wheelFutureRightPosition, wheelRightRadius, wheelRightRatHit);

        Vector3 teleportPosition = targetPlayer.objectTransform.position;
        if (!isLeftPositionSuitable || !isRightPositionSuitable)
        {
            teleportPosition += new Vector3(0, 2,0);
        }

        return teleportPosition;
	}

    private bool IsPositionSuitable(Vector2 wheelFuturePosition ,float wheelRadius , RaycastHit2D wheelRayHit)
    {
        float distanceDif = Vector2.Distance(wheelFuturePosition, wheelRayHit.point);
        bool isPositionSuitable = false;
        // A hit closer to the wheel centre than its radius means the wheel would sink into the
        // ground. Example: with radius 0.5, a hit 0.3 away is unsuitable and a hit 0.8 away is
        // suitable.
        if (distanceDif < wheelRadius)
        {
            isPositionSuitable = false;
        }
        else
        {
            isPositionSuitable = true;
        }

        return isPositionSuitable;
    }
}

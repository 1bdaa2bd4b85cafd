/*
 * Pools missile objects for the vehicle missile power-up and launches one per use. Execute passes
 * the owner's ID to SendMissile, which picks a target by race rank, takes a missile from the pool,
 * binds it to this power-up and owner through its PowerUpItem, then either sends it at the target
 * or fires it straight up. Missiles go back into the list after their VehicleMissile explodes
 * through the Deactivate overloads, or through AddMissileToPool, which also hides them. Init must
 * run before the first send, because the list is only created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class VehicleMissilePowerUp : PowerUp
{
    public GameObject MissilePrefab;
    /// <summary>
    /// Idle missiles waiting for reuse. Missiles in flight are taken out of this list and only come
    /// back through AddMissileToPool or a deactivation coroutine.
    /// </summary>
    private List<GameObject> _missilePool; 

    public override void Init()
    {
        InitMissilePool();
    }

    private void InitMissilePool()
    {
        _missilePool = new List<GameObject>();
        // The pool starts with one hidden missile. More are created only when a send finds the
        // list empty.
        GenerateMissile();
    }

    private void GenerateMissile()
    {
        GameObject missile = Instantiate(MissilePrefab);
        missile.SetActive(false);
        _missilePool.Add(missile);
    }

    private GameObject GetMissileFromPool()
    {
        if(_missilePool.Count < 1)
        {
            GenerateMissile();
        }
        // Takes the last entry. When the list was empty, that entry is the missile just generated,
        // so the pool grows by one on demand.
        GameObject missile = _missilePool[_missilePool.Count - 1];
        _missilePool.Remove(missile);
        return missile;
    }

    public void AddMissileToPool(GameObject missile)
    {
        missile.SetActive(false);
        _missilePool.Add(missile);
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        SendMissile(ownerID);
    }

    public void SendMissile(int id)
    {
        BasePlayer owner        =  FunRaceGameController.Instance.GetPlayerWithID(id);
        BasePlayer targetPlayer;

        // The leader has no one ahead, so it targets rank 2, the car right behind it. That lookup
        // can return null, which is handled below as having no target.
        if(owner.Rank == 1)
        {
            targetPlayer = FunRaceGameController.Instance.GetPlayerWithRank(owner.Rank + 1);
        }
        else
        {
            targetPlayer = GetMissileTargetPlayer(owner.Rank);
        }
        
        GameObject missile = GetMissileFromPool();

        missile.GetComponent<PowerUpItem>().OwnerPowerup = this;
        missile.GetComponent<PowerUpItem>().OwnerID = id;
        missile.GetComponent<PowerUpItem>().Init();

        missile.SetActive(true);

        // With no target, or a target that has already finished, the missile starts 2 units above
        // the owner, rises 40 units over 3 seconds and is exploded and pooled 4 seconds later.
        if (targetPlayer == null || targetPlayer.IsReachedEndPoint)
        {
            missile.transform.position = owner.transform.position + new Vector3(0, 2, 0);
            missile.SetActive(true);
            missile.transform.DOMoveY(owner.transform.position.y + 40, 3);
            missile.transform.localEulerAngles = new Vector3(0,0,0);
            Deactivate(missile.gameObject, 4f);
            FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.missileGo, transform.position);
            return;
        }
        
        // A real target gets the same 2-unit launch offset. The flight itself is left to
        // PowerUpItem.SendMissile, with the target's ID recorded first.
        missile.transform.position = owner.transform.position + new Vector3(0, 2, 0);

        PowerUpItem missileItem = missile.GetComponent<PowerUpItem>();
        missileItem.SetTargetId(targetPlayer.playerID);
        missileItem.SendMissile(owner.objectTransform,targetPlayer.objectTransform);
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.missileGo, transform.position);
    }


    public override void Deactivate(GameObject go)
    {
        StartCoroutine(DeactivateMissileWithAnimation(go,0.5f));
    }

    /// <summary>
    /// The float only delays the explosion. Both overloads use a fixed 0.5 s as the explosion's own
    /// animation time.
    /// </summary>
    public override void Deactivate(GameObject go , float animationThreshold)
    {
        StartCoroutine(DeactivateMissileWithAnimation(go, 0.5f, animationThreshold));
    }

    private IEnumerator DeactivateMissileWithAnimation(GameObject missile , float animationTime)
    {
        missile.GetComponent<VehicleMissile>().Explode(animationTime);
        // The missile rejoins the pool 0.1 s after its explosion starts.
        yield return new WaitForSeconds(.1f);
        _missilePool.Add(missile);
    }

    private IEnumerator DeactivateMissileWithAnimation(GameObject missile , float animationTime ,float threshold)
    {
        // Waits out the caller's delay first. Example: the straight-up shot passes 4, so the
        // explosion starts at 4 s and pooling happens at 4.1 s.
        yield return new WaitForSeconds(threshold);
        missile.GetComponent<VehicleMissile>().Explode(animationTime);
        yield return new WaitForSeconds(.1f);
        _missilePool.Add(missile);
    }

    /// <summary>
    /// Aims at the car one place ahead. If that car has finished, it aims one place behind instead.
    /// Example: rank 3 targets rank 2, or rank 4 when rank 2 is at the end point. Either lookup may
    /// return null.
    /// </summary>
    private BasePlayer GetMissileTargetPlayer(int rank)
    {
        int targetRank = rank - 1;
        BasePlayer targetPlayer = FunRaceGameController.Instance.GetPlayerWithRank(targetRank);

        if(targetPlayer != null && targetPlayer.IsReachedEndPoint)
        {
            targetRank = rank + 1;
            targetPlayer = FunRaceGameController.Instance.GetPlayerWithRank(targetRank);
        }

        return targetPlayer;
    }
}

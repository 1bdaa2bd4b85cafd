/*
 * Owns a pool of mine objects and drops them for a powerup owner. DropMine takes a mine from the
 * pool, places it, gives it owner and item IDs, initialises it and registers it in the manager's
 * dictionary by ID. Deactivate explodes an active mine and puts it back in the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using FunRaceSounds;
using Assets.BG_Library.BG.PUP.Scripts;
public class VehicleMinePowerUp : VehiclePowerUp
{
    public GameObject MinePrefab;
    private List<GameObject> _minePool;

    public VehicleMinePowerUp() { }
    public override void Init()
    {
        InitMinePool();
    }

    private void InitMinePool()
    {
        _minePool = new List<GameObject>();
        GenerateMine();
    }

    private void GenerateMine()
    {
        var mine = Instantiate(MinePrefab);
        mine.SetActive(false);
        _minePool.Add(mine);
    }

    private GameObject GetMineFromPool()
    {
        // A mine is created on demand when the pool is empty, and the last one is then taken, so
        // the pool behaves as a stack.
        if (_minePool.Count < 1)
        {
            GenerateMine();
        }

        var mine = _minePool[_minePool.Count - 1];
        _minePool.Remove(mine);
        return mine;
    }

    public void AddMineToPool(GameObject mine)
    {
        // Hidden before pooling so that a stored mine stays out of the scene until DropMine
        // activates it again.
        mine.SetActive(false);
        _minePool.Add(mine);
    }

    public override void Execute(int ownerID,int powerUpID, float reactionTime)
    {
        // Without a position the mine goes to the world origin, unless the bot-game branch in
        // DropMine replaces it.
        DropMine(ownerID, powerUpID, Vector3.zero);
    }

    public override void Execute(int ownerID, int powerUpID, float reactionTime, Vector3 position)
    {
        DropMine(ownerID, powerUpID, position);
        AudioController.Instance.PlaySound(SoundTypes.mineDrop, FunRaceGameController.Instance.GetPlayerWithID(ownerID).objectTransform.position);
    }

    private void DropMine(int ownerID, int powerUpID, Vector3 position)
    {
        var mine = GetMineFromPool();
        mine.SetActive(true);
        // In bot games the caller's values are overridden: the owner's own position is used, along
        // with a fresh random ID from 100 to 999999.
        if (Singleton<SocketTCP>.Instance.IsBotGame())
        {
            position = FunRaceGameController.Instance.GetPlayerWithID(ownerID).transform.position;
            powerUpID = Random.Range(100, 1000000);
        }
        var powerupItem = mine.GetComponent<VehiclePowerUpItem>();
        mine.transform.position = position;
        powerupItem.OwnerID = ownerID;
        powerupItem.PowerupID = powerUpID;
        powerupItem.Init();
        // Dictionary.Add throws if the ID is already registered, so item IDs must be unique among
        // live mines.
        BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Add(powerupItem.PowerupID, powerupItem);
    }

    public override void Deactivate(GameObject go)
    {
        if (go.activeSelf)
        {
            StartCoroutine(DeactivateMineWithAnimation(go, 0.5f));
        }
    }

    private IEnumerator DeactivateMineWithAnimation(GameObject mine, float animationTime)
    {
        mine.GetComponent<VehicleMine>().Explode(animationTime);
        yield return new WaitForSeconds(0.1f);
        _minePool.Add(mine);
    }
}

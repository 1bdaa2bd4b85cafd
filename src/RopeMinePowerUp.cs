/*
 * Places mines. A pooled mine is taken, positioned, given owner and power-up ids plus a reference
 * back to this power-up, then registered with the collision controller and with the manager's
 * scene item dictionary keyed by PowerupID. Deactivate starts the explosion and puts the mine back
 * in the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeMinePowerUp : RopePowerUp {

    public GameObject MinePrefab;

    List<GameObject> _minePool;

    public override void Init() {
        InitMinePool();
    }

    void InitMinePool() {
        _minePool = new List<GameObject>();
        GenerateMine();
    }

    void GenerateMine() {
        GameObject mineObject = Instantiate(MinePrefab);
        mineObject.SetActive(false);
        _minePool.Add(mineObject);
    }

    GameObject GetMineFromPool() {
        if (_minePool.Count < 1) {
            GenerateMine();
        }

        GameObject mineObject = _minePool[_minePool.Count - 1];
        _minePool.Remove(mineObject);
        return mineObject;
    }

    public void AddMineToPool(GameObject mine) {
        mine.SetActive(false);
        _minePool.Add(mine);
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime) {
        // Without a position the mine goes to Vector3.zero, unless a bot game replaces it with the
        // owner's position.
        DropMine(ownerID, powerupID, Vector3.zero);
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime, Vector3 position) {
        DropMine(ownerID, powerupID, position);
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.mineDrop, position);
    }

    void DropMine(int ownerId, int powerupId, Vector3 position) {
        GameObject mine = GetMineFromPool();
        mine.SetActive(true);

        // In bot games the position becomes the owner's position and the id a random int in [100,
        // 1000000), since the int form of Random.Range excludes its maximum.
        if (Singleton<SocketTCP>.Instance.IsBotGame()) {
            
            position = FunRaceGameController.Instance.GetPlayerWithID(ownerId).transform.position;
            powerupId = Random.Range(100, 1000000);
        }

        mine.transform.position = position;

        RopePowerUpItem mineComponent = mine.GetComponent<RopePowerUpItem>();
        mineComponent.OwnerID = ownerId;
        mineComponent.PowerupID = powerupId;
        mineComponent.OwnerPowerup = this;
        mineComponent.Init();

        // The collision controller keys the mine by the GameObject's hash code.
        PowerupCollisionController.GetInstance.AddNewMine(mine.GetHashCode(), position, ownerId);
        // Dictionary.Add throws ArgumentException on a duplicate key, so PowerupID must not
        // already be on the scene.
        BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Add(mineComponent.PowerupID, mineComponent);

        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.mineDrop, position);
    }

    public override void Deactivate(GameObject go) {
        // Only an active mine starts the explosion and is returned to the pool.
        if (go.activeSelf) {
            StartCoroutine(DeactivateMineWithAnimation(go, 0.5f));
        }
    }

    IEnumerator DeactivateMineWithAnimation(GameObject mine, float animationTime) {
        mine.GetComponent<RopeMineView>().Explode(animationTime);
        // The mine is re-added after 0.1 seconds, regardless of the animation time passed to
        // Explode.
        yield return new WaitForSeconds(0.1f);
        _minePool.Add(mine);
    }
}

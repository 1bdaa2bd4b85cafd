/*
 * Power-up side of the fog effect. It keeps a pool of fog prefab instances, and on Execute it
 * takes one, sets up its RopePowerUpItem with owner and power-up references, and runs it for the
 * RopeFog effect time. Deactivate returns the most recently taken fog object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopeFogPowerUp : PowerUp {

    public GameObject FogPrefab;

    List<GameObject> _fogPool;

    GameObject _currentFogObject;

    public override void Init() {
        _fogPool = new List<GameObject>();
        SetPowerUp(GetComponent<PowerUp>());
        GenerateFogObject();
    }

    void GenerateFogObject() {
        GameObject fogObject = Instantiate(FogPrefab);
        fogObject.SetActive(false);
        _fogPool.Add(fogObject);
    }

    GameObject GetFogFromPool() {
        if (_fogPool.Count < 1) {
            GenerateFogObject();
        }

        GameObject fogObject = _fogPool[_fogPool.Count - 1];
        _fogPool.Remove(fogObject);
        return fogObject;
    }

    public void AddFogToPool(GameObject fog) {
        fog.SetActive(false);
        _fogPool.Add(fog);
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime) {
        // The duration comes from the manager's RopeFog effect time, not from reactionTime.
        float effectTime = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopeFog);
        SetupFog(ownerID, effectTime);
    }

    void SetupFog(int ownerID, float effectTime) {
        GameObject fogObject = GetFogFromPool();
        _currentFogObject = fogObject;
        fogObject.SetActive(true);

        RopePowerUpItem fogPowerUp = fogObject.GetComponent<RopePowerUpItem>();
        // Init runs before the owner fields are assigned; for RopeFog it creates a fresh pool on
        // every call.
        fogPowerUp.Init();
        fogPowerUp.OwnerID = ownerID;
        fogPowerUp.OwnerPowerup = GetPowerUp();
        fogPowerUp.Execute(ownerID, effectTime);
    }

    public override void Deactivate() {
        // Acts only on the last object taken, so Execute must have run before this.
        _currentFogObject.SetActive(false);
        _fogPool.Add(_currentFogObject);
    }
}

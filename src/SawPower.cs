/*
 * Pools thrown saws and throws one from the owner's position on each use. A saw spares its owner
 * for one second, stays active for the saw effect time, then shrinks, is removed from the power-up
 * manager and goes back to the pool. The pool starts with one saw and gains one whenever it is
 * empty.
 */
using FunRaceSounds;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SawPower : PowerUp
{
    public GameObject SawPrefab;
    private List<GameObject> _sawPool;

    private float _sawForce;

    public override void Init()
    {
        InitSawPool();
        // Impulse strength; ThrowSaw pushes with (20, 20/30 = about 0.67).
        _sawForce = 20;
    }

    private void InitSawPool()
    {
        _sawPool = new List<GameObject>();
        GenerateSaw();
    }

    private void GenerateSaw()
    {
        var saw = Instantiate(SawPrefab);
        saw.SetActive(false);
        _sawPool.Add(saw);
    }

    private GameObject GetSawFromPool()
    {
        // An empty pool gets one new saw first, so a saw is there to take.
        if (_sawPool.Count < 1)
        {
            GenerateSaw();
        }

        // Saws are taken from the end of the list.
        GameObject saw = _sawPool[_sawPool.Count - 1];
        _sawPool.Remove(saw);

        return saw;
    }

    public void AddSawToPool(GameObject saw)
    {
        saw.SetActive(false);
        _sawPool.Add(saw);
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        ThrowSaw(ownerID);
    }

    private void ThrowSaw(int id)
    {
        GameObject saw = GetSawFromPool();
        saw.SetActive(true);

        Vector3 playerPosition = FunRaceGameController.Instance.GetPlayerWithID(id).transform.position;
        saw.transform.position = playerPosition;
        PowerUpItem powerUpItem = saw.GetComponent<PowerUpItem>();
        // Owner and OwnerPowerup are set before Init, so the saw is fully tagged when Init
        // registers it.
        powerUpItem.OwnerID = id;
        powerUpItem.OwnerPowerup = this;
        powerUpItem.Init();

        powerUpItem.type = PowerUpType.RunSaw;
        BasePowerupManager.Instance.AddPowerup(powerUpItem);

        saw.GetComponent<Rigidbody2D>().AddForce(new Vector2(_sawForce, _sawForce / 30f), ForceMode2D.Impulse);

        // The coroutine returns the saw to the pool when it finishes.
        StartCoroutine(RemoveTheSawStepByStep(saw));
        AudioController.Instance.PlaySound(SoundTypes.sawHit, playerPosition);
    }

    /// <summary>
    /// Deactivates the given saw and puts it back in the pool.
    /// </summary>
    public override void Deactivate(GameObject go)
    {
        
        go.SetActive(false);
        _sawPool.Add(go);
    }

    private IEnumerator RemoveTheSawStepByStep(GameObject saw)
    {
        Saw sawView = saw.GetComponent<Saw>();

        // While this is false, IsActive returns false for the owner, so the owner is spared for 1
        // s.
        sawView._isSawActive = false;
        yield return new WaitForSeconds(1f);

        sawView._isSawActive = true;
        yield return new WaitForSeconds(BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunSaw));

        // Shrinks by 0.01 per step from scale 1 to 0.3, about 70 steps, each waiting at least one
        // frame.
        while (saw.transform.localScale.x > 0.3f)
        {
            saw.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
            yield return new WaitForSeconds(0.005f);
        }

        BasePowerupManager.Instance.RemovePowerup(saw.GetComponent<PowerUpItem>());

        saw.SetActive(false);
        // Scale is restored before pooling, so the next throw starts at full size.
        saw.transform.localScale = new Vector3(1, 1, 1);
        AddSawToPool(saw);
    }

    /// <summary>
    /// False only for the owner before the saw becomes active; true for every other player, and for
    /// the owner afterwards.
    /// </summary>
    public bool IsActive (int playerId, Saw saw)
    {
        bool returnValue = false;

        if (playerId == saw.GetComponent<PowerUpItem>().OwnerID && saw._isSawActive == false)
        {
            returnValue = false;
        }
        else
        {
            returnValue = true;
        }

        return returnValue;
    }
}

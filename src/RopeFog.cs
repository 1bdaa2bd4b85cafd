/*
 * Fog item that runs once per use. If the controlling player is not the owner and is neither
 * protected nor at the end point, it sends a hit, takes a pooled fog zone that shrinks around that
 * player, holds it for the wait time, expands it, and returns it to the pool after a second wait.
 * Bots are then handled according to room type. OwnerID, PowerupID and OwnerPowerup come from the
 * base item and are set by whoever spawns it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeFog : RopePowerUpItem {

    public GameObject FogPrefab;
    public GameObject FogSprite;

    /// <summary>
    /// Pool of fog zone objects, seeded with one in Init and grown on demand.
    /// </summary>
    List<GameObject> _fogPool;
    GameObject _currentFog;
    RopeFogZone _fogZone;
    Camera _camera;

    public override void Init() {
        _fogPool = new List<GameObject>();
        if (_camera == null) {
            _camera = Camera.main;
        }
        GenerateFog();
    }

    void GenerateFog() {
        GameObject fogObject = Instantiate(FogPrefab);
        fogObject.SetActive(false);
        _fogPool.Add(fogObject);
    }

    /// <summary>
    /// Takes the last pooled object; it is returned inactive, and the caller activates it.
    /// </summary>
    GameObject GetFogFromPool() {
        if (_fogPool.Count < 1) {
            GenerateFog();
        }

        GameObject fogObject = _fogPool[_fogPool.Count - 1];
        _fogPool.Remove(fogObject);
        return fogObject;
    }

    public override void Execute(int id, float reactionTime) {
        StartCoroutine(ApplyFog(id, reactionTime));
    }

    IEnumerator ApplyFog(int id, float wait) {

        RopePlayer player = FunRaceGameController.Instance.GetControllingPlayer() as RopePlayer;
        if (player.playerID != id && !player.IsProtected && !player.IsReachedEndPoint) {
            player.SendHitMessage(PowerUpType.RopeFog, OwnerID, PowerupID);

            player.AddEffectedPowerUp(OwnerPowerup);

            ActivateFogZone(player);
            GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopeFog);
            // Timeline for a wait of 3: the fog is focused for 3 seconds, then expands, and is
            // pooled 3 seconds later, 6 seconds in all.
            yield return new WaitForSeconds(wait);

            DeactivateFogZone();
            yield return new WaitForSeconds(wait);

            // _currentFog is set in ActivateFogZone, which runs earlier in this same branch.
            _currentFog.SetActive(false);
            _fogPool.Add(_currentFog);
        }
        CheckForBotPlayers(id);
    }

    void CheckForBotPlayers(int id) {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            // Bots use the same eligibility test as the local player. Full-bot rooms record the
            // hit, and one-bot rooms send a hit message.
            if (player.isAIPlayer && player.playerID != id && !player.IsProtected && !player.IsReachedEndPoint) {
                if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot) {
                    GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopeFog);
                }
                else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot) {
                    player.SendHitMessage(PowerUpType.RopeFog, OwnerID, PowerupID);
                }
            }
        }
    }

    void ActivateFogZone(RopePlayer player) {
        Transform cam = _camera.transform;

        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.fog, _camera.transform.position);

        GameObject fog = GetFogFromPool();
        fog.SetActive(true);

        _currentFog = fog;
        _fogZone = _currentFog.GetComponent<RopeFogZone>();
        // Init must come before StartFocus because it caches the transform that the focus
        // coroutine scales.
        _fogZone.Init();
        _fogZone.StartFocus();
        // Giving the zone a target makes its Update follow the player every frame.
        _fogZone.SetTarget(player.transform);
    }

    void DeactivateFogZone() {
        _fogZone.FocusDefault();
    }

    void SetAlphaToFogSprite(SpriteRenderer rendrer, float alpha) {
        Color color = new Color(rendrer.color.r, rendrer.color.g, rendrer.color.b, alpha);
        rendrer.color = color;
    }
}

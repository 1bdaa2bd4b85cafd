using TMPro;
using UnityEngine;

/// <summary>
/// The race scene's controller with its racers, as FunRaceGameController holds them. The controller stays disabled:
/// its Start builds the level and listens to the server, which these tests do not drive.
/// </summary>
public abstract class RaceTest : EngineTest
{
    protected readonly FunRaceGameController Race;

    protected RaceTest()
    {
        new GameObject("PowerUpEventManager").AddComponent<PowerUpEventManager>();
        Race = new GameObject("FunRaceGameController").AddComponent<FunRaceGameController>();
        Race.enabled = false;
    }

    protected Player AddRacer(int id, string nickname, float x)
    {
        var go = new GameObject(nickname);
        var racer = go.AddComponent<Player>();
        racer.ObjectRigidbody = go.AddComponent<Rigidbody2D>();
        var label = new GameObject("Nickname");
        label.transform.SetParent(go.transform);
        racer.NicknameContainer = label.AddComponent<TextMeshPro>();
        racer.playerID = id;
        racer.Nickname = nickname;
        racer.SetPosition(new Vector2(x, 0f));
        Race.players.Add(racer);
        return racer;
    }
}

/*
 * Thrown saw item: it tracks which players it has already affected and asks its owning SawPower
 * whether it can hurt a player. It plays a metal-hit particle at the first contact point of a
 * collision, stops it when contact ends, and reports its rigidbody velocity.
 */
using FunRaceSounds;
using System.Collections.Generic;
using UnityEngine;

public class Saw : PowerUpItem
{
    /// <summary>
    /// Set by SawPower: false for the first second after a throw, then true.
    /// </summary>
    public bool _isSawActive = false;

    [SerializeField] private List<int> _effectedPlayerList;

    public ParticleSystem _metalHit;

    public override void Init()
    {
        // ThrowSaw calls Init on every throw, so each throw starts with an empty list and
        // registers the saw with the power-up manager again.
        _effectedPlayerList = new List<int>();
        BasePowerupManager.Instance.AddPowerup(this);
    }

    public bool IsSharp(int playerId)
    {
        // Needs OwnerPowerup set, as ThrowSaw does; the saw is sharp for everyone except its owner
        // during the first second.
        return OwnerPowerup.GetComponent<SawPower>().IsActive(playerId, this);
    }

    public void AddPlayerIdToEffectedPlayerList(int playerId)
    {
        if(!_effectedPlayerList.Contains(playerId))
        {
            _effectedPlayerList.Add(playerId);
        }
    }

    public bool IsPlayerEffectedByTheSaw(int playerId)
    {
        // True while the player is not yet in the list, meaning the saw has not affected them on
        // this throw.
        bool isEffectedByThesaw = true;

        if(_effectedPlayerList.Contains(playerId))
        {
            isEffectedByThesaw = false;
        }

        return isEffectedByThesaw;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only one hit effect plays at a time; new contacts during playback do not move it.
        if (!_metalHit.isPlaying)
        {
            _metalHit.transform.position = collision.contacts[0].point;
            _metalHit.Play();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if(_metalHit.isPlaying)
        {
            _metalHit.Stop();
        }
    }

    public override Vector2 PowerupVelocity()
    {
        return GetComponent<Rigidbody2D>().velocity;
    }
}

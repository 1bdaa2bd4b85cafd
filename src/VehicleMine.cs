/*
 * Runs a timed mine power-up. Init starts a beep loop and a five-second countdown, and either that
 * countdown or Deactivate leads to Explode. Explode hides the object, which also halts the beeping
 * and the countdown, and plays the explosion sound at the mine's position. Deactivate also removes
 * the mine from the scene's power-up dictionary. Init must run before Deactivate, which uses the
 * collider that Init fetches.
 */
using System.Collections;
using UnityEngine;

using Assets.BG_Library.BG.PUP.Scripts.Sound;
using Assets.BG_Library.BG.PUP.Scripts;
public class VehicleMine : VehiclePowerUpItem
{
    private Transform _transform;
    private BoxCollider2D _collider;
    private AudioSource _bombAudioSource;

    private float _animationTime = 0.5f;
    private float _mineLifeTime = 5f;
    public VehicleMine() { }
    public override void Init()
    {
        _bombAudioSource = GetComponent<AudioSource>();
        _collider = GetComponent<BoxCollider2D>();
        _transform = GetComponent<Transform>();
        _collider.enabled = true;
        StartCoroutine("PlayMineSound");
        // Started by name so that StopCoroutine("WaitAndExplode") can find it.
        StartCoroutine("WaitAndExplode", _mineLifeTime);
    }

    IEnumerator PlayMineSound()
    {
        // Loops until stopped; both halves play the same clip, so the mine beeps every 0.6
        // seconds.
        while (true)
        {
            _bombAudioSource.Play();
            yield return new WaitForSeconds(0.6f);
            _bombAudioSource.Play();
            yield return new WaitForSeconds(0.6f);
        }
    }

    public void Explode(float animationTime)
    {
        // Once the object is hidden, later calls do nothing, so the timer and Deactivate together
        // give at most one explosion sound per activation.
        if (gameObject.activeSelf)
        {
            StartCoroutine(PlayExplodeAnimation(animationTime));
        }
    }

    public void PlayIdleAnimation()
    {
        gameObject.SetActive(true);
    }

    IEnumerator PlayExplodeAnimation(float animationTime)
    {
        // Deactivating the object stops all its coroutines, this one too at its yield, so the
        // explosion sound goes before it. The lines after the yield only run if the object is made
        // active again in time.
        gameObject.SetActive(false);
        StopCoroutine("PlayMineSound");
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.mineExplode, transform.position);
        yield return new WaitForSeconds(animationTime);
        PlayIdleAnimation();
        StopCoroutine("WaitAndExplode");
    }

    IEnumerator WaitAndExplode(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Explode(_animationTime);
    }

    public override void Deactivate()
    {
        _collider.enabled = false;
        Explode(0.1f);
        // The entry is removed only when present, so a missing ID is skipped.
        if (BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.ContainsKey(PowerupID))
        {
            BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Remove(PowerupID);
        }
    }

    
}

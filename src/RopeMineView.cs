/*
 * Drives a placed mine. Init enables its collider and starts a coroutine that plays the mine's
 * sound every 0.6 seconds. Deactivate disables the collider and calls Explode, which, if the mine
 * is active, hides it, stops the sound loop and plays the explosion sound at its position, and
 * then drops the mine's PowerupID from the manager's scene dictionary.
 */
using System.Collections;
using UnityEngine;

public class RopeMineView : RopePowerUpItem {
    private AudioSource _audioSource;
    private BoxCollider2D _collider;
    private float _animationTime = .5f;

    public override void Init() {
        _collider = GetComponent<BoxCollider2D>();
        _collider.enabled = true;
        _audioSource = GetComponent<AudioSource>();
        StartCoroutine("PlayMineSound");
    }
    
    private IEnumerator PlayMineSound()
    {
        // One WaitForSeconds is reused for every iteration rather than allocated per beep.
        WaitForSeconds wait = new WaitForSeconds(0.6f);
        while (true)
        {
            _audioSource.Play();
            yield return wait;
            _audioSource.Play();
            yield return wait;
        }
    }

    /// <summary>
    /// Does nothing when the object is already inactive, so a repeated call on a hidden mine plays
    /// no second explosion sound.
    /// </summary>
    public void Explode(float animationTime) {
        if (gameObject.activeSelf)
            StartCoroutine(PlayExplodeAnimation(animationTime));
    }

    public void PlayIdleAnimation() {
        gameObject.SetActive(true);
    }

    private IEnumerator PlayExplodeAnimation(float animationTime) {
        WaitForSeconds wait = new WaitForSeconds(animationTime);
        gameObject.SetActive(false);
        StopCoroutine("PlayMineSound");
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.mineExplode, transform.position);
        yield return wait;
        PlayIdleAnimation();
    }

    public override void Deactivate() {
        _collider.enabled = false;
        Explode(.1f);
        if (BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.ContainsKey(PowerupID))
            BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Remove(PowerupID);
    }
}

/*
 * Drives the rope game's random power-up button. InitPowerUpButtonDictionary maps each rope type
 * to a sprite. SetPowerupSprite shows a drawn type on the button for a human player, with an
 * optional pulsing new-power-up effect. StartCooldown clears the button and refills it over a wait
 * time through a named coroutine that StopCooldown can cancel.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class RopeSpecialPowerUpUIController : PowerupUIController{
    [Header ("Rope Button Sprites")]
    public Sprite IncreaseButtonSprite;
    public Sprite PropellerButtonSprite;
    public Sprite RocketButtonSprite;
    public Sprite FogButtonSprite;

    public override void InitPowerUpButtonDictionary()
    {
        System.Collections.Generic.Dictionary<PowerUpType, Sprite> powerUpButtonDictionary =
            new System.Collections.Generic.Dictionary<PowerUpType, Sprite>
            {
                {PowerUpType.RopeSpeeder, SpeederButtonSprite},
                {PowerUpType.RopeMine, MineButtonSprite},
                {PowerUpType.RopeFreeze, FreezeButtonSprite},
                {PowerUpType.RopeShield, ShieldButtonSprite},
                {PowerUpType.RopeTeleport, TeleportButtonSprite},
                {PowerUpType.RopeMissile, MissileButtonSprite},
                {PowerUpType.RopeIncreaseSize, IncreaseButtonSprite},
                {PowerUpType.RopePropeller, PropellerButtonSprite},
                {PowerUpType.RopeRocket, RocketButtonSprite},
                {PowerUpType.RopeFog, FogButtonSprite},
            };

        _powerUpButtonSprites = powerUpButtonDictionary;
    }

    public override void SetPowerupSprite<TEnum>(TEnum powerUp,bool isBot, bool isNewPowerup = false, bool ignoreNewPowerup = false)
    {
        // Unboxing through object requires TEnum to be PowerUpType; any other enum throws
        // InvalidCastException.
        PowerUpType powerUpType = (PowerUpType)(object)powerUp;

        bool isFirstFreeze = !UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(EMenu.ropeInGame);

        // The caller's ignoreNewPowerup is discarded: new-power-up effects are ignored only while
        // the ropeInGame tutorial ID is missing from user data.
        ignoreNewPowerup = isFirstFreeze;

        if(!isBot)
        {
            // A new type gets a pulse that scales 1 to 1.25 over 0.35 seconds and back, looping
            // without end. A known type clears the effects, and while effects are ignored they are
            // left as they are. Bots change nothing.
            if(isNewPowerup && !ignoreNewPowerup)
            {
                
                DisableNewPowerupEffects();

                PowerupNewEffect.transform.localScale = Vector3.one;
                PowerupNewTween = PowerupNewEffect.transform.DOScale(Vector3.one*1.25f, 0.35f).SetEase(Ease.InSine)
                    .SetLoops(-1, LoopType.Yoyo);

                PowerupNewEffect.SetActive(true);
                PowerupButtonShine.enabled = true;
            }else if(!ignoreNewPowerup){
                DisableNewPowerupEffects();
            }
            RandomPowerupImage.gameObject.SetActive (true);
            RandomPowerupImage.gameObject.GetComponent<Animation> ().Play ("PowerupButton");

            RandomPowerupImage.sprite = _powerUpButtonSprites[powerUpType];
        }
    }



    /// <summary>
    /// Stops any running cooldown first, and starts the coroutine by name because StopCooldown
    /// stops it by that name.
    /// </summary>
    public override void StartCooldown(float waitTime)
    {
       
        isFilled = false;

        DisableNewPowerupEffects();

        StopCooldown();
        StartCoroutine("StartRandomPowerUpCooldown", waitTime);
    }

    private IEnumerator StartRandomPowerUpCooldown(float waitTime)
    {

        SetNullImageToRandomPowerUpButton();

        RandomPowerupImage.fillAmount = 0;
        float currentTime = 0f;

        float currentFillAmount = 0;

        // Ends when waitTime has passed or isFilled is set elsewhere. The fill is written before
        // time advances, so it trails by one frame, and a waitTime of 0 skips the loop and fills
        // at once.
        while (currentTime < waitTime && RandomPowerupImage.fillAmount < 1 && !isFilled)
        {
            RandomPowerupImage.fillAmount = currentFillAmount;
            currentTime += Time.deltaTime;
            currentFillAmount = currentTime /waitTime;
            yield return null;
        }

        SetPowerupFilled();

        // In bot games the controlling player gets a new random power-up as soon as the button
        // refills.
        if (SocketTCP.Instance.IsBotGame())
        {
            FunRaceGameController.Instance.GetControllingPlayer().SetNewRandomPowerUp(true);
        }
    }

    public override void StopCooldown()
    {
        StopCoroutine("StartRandomPowerUpCooldown");
    }
}

/*
 * Vehicle version of the power-up button UI. It maps each of the nine car power-up types to a
 * button sprite and shows the picked power-up with an optional pulsing "new" effect. It runs the
 * refill cooldown as a named coroutine, which StopCooldown can cancel by name. A finished cooldown
 * marks the button filled, and in bot games it also hands the controlling player a new random
 * power-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VehicleSpecialPowerUpUIController : PowerupUIController
{
    [Header("Vehicle Button Sprites")]
    public Sprite UnBalancerButtonSprite;
    public Sprite MinimilisationButtonSprite;
    public Sprite NitroButtonSprite;

    public override void InitPowerUpButtonDictionary()
    {
        // Keys must cover every type that SetPowerupSprite can receive, or the sprite lookup
        // throws.
        _powerUpButtonSprites = new Dictionary<PowerUpType, Sprite>
        {
            {PowerUpType.CarSpeeder, SpeederButtonSprite},
            {PowerUpType.CarMine, MineButtonSprite},
            {PowerUpType.CarFreeze, FreezeButtonSprite},
            {PowerUpType.CarShield, ShieldButtonSprite},
            {PowerUpType.CarTeleport, TeleportButtonSprite},
            {PowerUpType.CarMissile, MissileButtonSprite},
            {PowerUpType.CarUnbalancer, UnBalancerButtonSprite},
            {PowerUpType.CarMinimalisation, MinimilisationButtonSprite},
            {PowerUpType.CarNitro, NitroButtonSprite}
        };
    }

    public override void SetPowerupSprite<TEnum>(TEnum powerUp, bool isBot , bool isNewPowerup = false, bool ignoreNewPowerup = false)
    {
        // The boxing cast only succeeds when TEnum is PowerUpType.
        PowerUpType _powerUp = (PowerUpType)(object)powerUp;
        bool isNotInGameTutorialFinished = !(UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(EMenu.carInGame));
        // The caller's ignoreNewPowerup is discarded. The "new" effect is suppressed exactly while
        // the in-game car tutorial is not recorded as finished.
        ignoreNewPowerup = isNotInGameTutorialFinished;

        // Bot picks leave the button untouched.
        if (!isBot)
        {
            if(isNewPowerup  && !ignoreNewPowerup)
            {
                DisableNewPowerupEffects();

                PowerupNewEffect.transform.localScale = Vector3.one;
                // Pulses between scale 1 and 1.25, 0.35 s each way, repeating forever until
                // DisableNewPowerupEffects runs.
                PowerupNewTween = PowerupNewEffect.transform.DOScale(Vector3.one * 1.25f, 0.35f)
                                            .SetEase(Ease.InSine)
                                            .SetLoops(-1, LoopType.Yoyo); 
                PowerupNewEffect.SetActive(true);

                PowerupButtonShine.enabled = true;
            }
            else if(!ignoreNewPowerup)
            {
                DisableNewPowerupEffects();
            }

            RandomPowerupImage.gameObject.SetActive(true);

            RandomPowerupImage.gameObject.GetComponent<Animation>().Play("PowerupButton");

            RandomPowerupImage.sprite = _powerUpButtonSprites[_powerUp];
        }
    }

    public override void StartCooldown(float waitTime)
    {
        isFilled = false;

        DisableNewPowerupEffects();
        // Stops any cooldown still running, so only one refill is active at a time.
        StopCooldown();
        StartCoroutine("StartRandomPowerUpCooldown", waitTime);
    }

    IEnumerator StartRandomPowerUpCooldown(float waitTime)
    {

        SetNullImageToRandomPowerUpButton();
        RandomPowerupImage.fillAmount = 0;
        float currentTime = 0;
        float currentFillAmount = 0;
        // Ends when the time is up, when the fill reaches 1, or when isFilled is set from
        // elsewhere. The fill lags one frame behind currentTime. Example: with waitTime 5, the
        // fill is about 0.5 after 2.5 s.
        while (currentTime < waitTime && RandomPowerupImage.fillAmount < 1 && !isFilled)
        {
            RandomPowerupImage.fillAmount = currentFillAmount;
            currentTime += Time.deltaTime;
            currentFillAmount = currentTime / waitTime;
            yield return null;
        }

        // Runs for both a natural finish and an early finish via isFilled. A StopCooldown call
        // skips it.
        SetPowerupFilled();

        if(SocketTCP.Instance.IsBotGame()){
            FunRaceGameController.Instance.GetControllingPlayer().SetNewRandomPowerUp(true);    
        }
    }

    public override void StopCooldown()
    {
        StopCoroutine("StartRandomPowerUpCooldown");
    }
}

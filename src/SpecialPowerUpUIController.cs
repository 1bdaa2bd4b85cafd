/*
 * Maps each run powerup type to a button sprite and drives the player's powerup button: showing
 * the current powerup, pulsing a highlight for a new one, and refilling the button over a
 * cooldown. SetPowerupSprite only changes the button for the human player. StartCooldown clears
 * the button and starts a coroutine that raises the image's fill from 0 to 1 over the wait time,
 * then marks the button filled. In bot games, the end of the cooldown also gives the controlling
 * player a new random powerup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPowerUpUIController : PowerupUIController
{
    [Header("Run Powerup Button Sprites")]
    public Sprite LightningButtonSprite;
    public Sprite MagnetButtonSprite;
    public Sprite RocketButtonSprite;
    public Sprite SawButtonSprite;

    public override void InitPowerUpButtonDictionary()
    {
        // Sprites not declared in this class are inherited from the base controller; a type
        // missing here makes the sprite lookup in SetPowerupSprite throw.
        _powerUpButtonSprites = new Dictionary<PowerUpType, Sprite> {
            { PowerUpType.RunSpeeder, SpeederButtonSprite                  },
            { PowerUpType.RunMine, MineButtonSprite                     },
            { PowerUpType.RunFreeze, FreezeButtonSprite                   },
            { PowerUpType.RunShield, ShieldButtonSprite                   },
            { PowerUpType.RunTeleport , TeleportButtonSprite                 },
            { PowerUpType.RunMissile, MissileButtonSprite                  },
            { PowerUpType.RunLightning, LightningButtonSprite               },
            { PowerUpType.RunMagnet, MagnetButtonSprite                   },
            { PowerUpType.RunRocket , RocketButtonSprite },
            { PowerUpType.RunSaw         , SawButtonSprite                  }
        };
    }

    public override void SetPowerupSprite<TEnum>(TEnum powerUp, bool isBot, bool isNewPowerup = false, bool ignoreNewPowerup = false)
    {
        // Boxing to object lets the generic enum argument be cast to PowerUpType.
        PowerUpType powerType = (PowerUpType)(object)powerUp;
        // The ignoreNewPowerup argument is replaced here: the new-powerup effects are only touched
        // once the runInGame tutorial id is recorded.
        ignoreNewPowerup = !UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(EMenu.runInGame);

        // Bots get no button changes at all.
        if (!isBot)
        {
            if (isNewPowerup && !ignoreNewPowerup)
            {
                DisableNewPowerupEffects();
                PowerupNewEffect.transform.localScale = Vector3.one;
                // Loops forever, scaling 1 to 1.25 and back over 0.35 s each way; the tween is
                // stored so it can be reached after this call.
                PowerupNewTween = PowerupNewEffect.transform.DOScale(Vector3.one * 1.25f, 0.35f).SetEase(Ease.InSine)
                    .SetLoops(-1, LoopType.Yoyo);
                PowerupNewEffect.SetActive(true);
                PowerupButtonShine.enabled = true;
            }
            else if(!ignoreNewPowerup)
            {
                DisableNewPowerupEffects();
            }

            // The sprite is assigned even when no effect branch ran.
            RandomPowerupImage.gameObject.SetActive(true);
            RandomPowerupImage.gameObject.GetComponent<Animation>().Play("PowerupButton");
            RandomPowerupImage.sprite = _powerUpButtonSprites[powerType];
        }
    }

    public override void StartCooldown(float waitTime)
    {
        // Clearing isFilled first keeps the new coroutine's loop from exiting at once.
        isFilled = false;
        DisableNewPowerupEffects();
        // Stops any running cooldown so two fills never race on the same image.
        StopCooldown();
        StartCoroutine("StartRandomPowerUpCooldown", waitTime);
    }

    IEnumerator StartRandomPowerUpCooldown(float waitTime)
    {
        SetNullImageToRandomPowerUpButton();
        RandomPowerupImage.fillAmount = 0;
        float currentTime = 0;
        float currentFillAmount = 0;

        // Ends when the time is up, the image is full, or isFilled is set elsewhere; with waitTime
        // 2, after 1 s the fill is 0.5. The fill shown lags one frame behind currentTime.
        while (currentTime < waitTime && RandomPowerupImage.fillAmount < 1 && !isFilled) 
        {
            RandomPowerupImage.fillAmount = currentFillAmount;
            currentTime += Time.deltaTime;
            currentFillAmount = currentTime / waitTime;
            yield return null;
        }

        SetPowerupFilled();

        if (Singleton<SocketTCP>.Instance.IsBotGame())
        {
            FunRaceGameController.Instance.GetControllingPlayer().SetNewRandomPowerUp(true);
        }
    }

    public override void StopCooldown()
    {
        // Coroutines started by name can only be stopped by the same name string.
        StopCoroutine("StartRandomPowerUpCooldown");
    }
}

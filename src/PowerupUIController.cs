/*
 * Drives the random power-up button: swaps its sprite, dims or enables it, shows it full, starts
 * and stops a cooldown coroutine and turns off the new-power-up highlight. Instance finds the
 * single scene object lazily and runs Init once, which gets the button's UIShiny and lets a
 * subclass fill the sprite dictionary. Subclasses supply the sprite choice and the cooldown
 * coroutine itself.
 */
using System.Collections.Generic;
using Coffee.UIExtensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerupUIController : MonoBehaviour
{
    public static PowerupUIController instance;
    
    public GameObject PowerupNewEffect;
    
    public Image RandomPowerupImage;
    public Button RandomPowerupButton;

    [Space(5)]
    [Header("Common Powerup Button Sprites")]
    public Sprite SpeederButtonSprite;
    public Sprite MineButtonSprite;
    public Sprite FreezeButtonSprite;
    public Sprite ShieldButtonSprite;
    public Sprite TeleportButtonSprite;
    public Sprite MissileButtonSprite;
    public Sprite nullButtonSprite;
    
    protected Dictionary<PowerUpType, Sprite> _powerUpButtonSprites;
    protected bool isFilled;
    protected Tween PowerupNewTween;
    protected UIShiny PowerupButtonShine;
    
    /// <summary>
    /// Finds the controller in the scene on first access and initialises it once; later reads
    /// return the cached reference.
    /// </summary>
    public static PowerupUIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PowerupUIController)) as PowerupUIController;
                instance.Init();
            }
        
            return instance;
        }
    }

    private void Init()
    {
        PowerupButtonShine = RandomPowerupButton.GetComponent<UIShiny>();
        InitPowerUpButtonDictionary();
    }

    /// <summary>
    /// Should be Overridden by child.
    /// </summary>
    public virtual void InitPowerUpButtonDictionary()
    {
        
    }

    /// <summary>
    /// Should be Overridden by child.
    /// </summary>
    public virtual void SetPowerupSprite<TEnum>(TEnum powerUp, bool isBot, bool isNewPowerup = false, bool ignoreNewAnim = false)
    {
        
    }

    public void SetNullImageToRandomPowerUpButton()
    {
        RandomPowerupImage.sprite = nullButtonSprite;
    }

    /// <summary>
    /// Only the alpha changes and the tint is kept: a disabled button shows its image at half
    /// opacity, and an enabled one goes back to full opacity.
    /// </summary>
    public void ActivateRandomPowerupButton(bool isActive)
    {
        this.RandomPowerupButton.interactable = isActive;
        var color = RandomPowerupImage.color;
        if (!isActive)
        {
            Color newColor = new Color(color.r, color.g, color.b, 0.5f);
            RandomPowerupImage.color = newColor;
        }
        else
        {
            Color newColor = new Color(color.r, color.g, color.b, 1);
            RandomPowerupImage.color = newColor;
        }
    }
    
    /// <summary>
    /// Sets fillAmount to 1, the full value for a filled Image, and records the filled state that
    /// StartCooldown clears again.
    /// </summary>
    public void SetPowerupFilled()
    {
        isFilled = true;
        RandomPowerupImage.fillAmount = 1;
    }

    /// <summary>
    /// The coroutine is started and stopped by its method name. Unity only stops it this way when
    /// it was also started by string, as StartCooldown does.
    /// </summary>
    public virtual void StopCooldown()
    {
        StopCoroutine("StartRandomPowerUpCooldown");
    }
    
    public virtual void StartCooldown(float waitTime)
    {
        isFilled = false;
        StartCoroutine("StartRandomPowerUpCooldown", waitTime);
    }

    public virtual void DisableNewPowerupEffects()
    {
        PowerupNewTween.Kill();
        PowerupNewTween = null;
        PowerupButtonShine.enabled = false;
        PowerupNewEffect.SetActive(false);
    }
}

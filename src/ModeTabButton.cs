/*
 * Switches a tab button's sprite between an activated and a deactivated look. When HeaderText is
 * set, it also switches that text's colour and font material.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ModeTabButton : UIObject
{
    public Sprite ActivatedSprite;

    public Sprite DeactivatedSprite;

    Image buttonImage;

    public Color ActivatedTextColor;

    public Color DeactivatedTextColor;

    public Material ActivatedFontMaterial;

    public Material DeactivatedFontMaterial;

    public TextMeshProUGUI HeaderText;

    public override void Init()
    {
        base.Init();

        // Init sets only the deactivated font material. The sprite and text colour keep their
        // current values until an animation method runs.
        buttonImage = GetComponent<Image>();

        // HeaderText is optional here, as in the animation methods.
        if (HeaderText != null)
        {
            HeaderText.fontSharedMaterial = DeactivatedFontMaterial;
        }
    }

    public override void PlayActivateAnimation()
    {
        buttonImage.sprite = ActivatedSprite;

        if (HeaderText != null)
        {
            HeaderText.color = ActivatedTextColor;

            HeaderText.fontSharedMaterial = ActivatedFontMaterial;
        }
    }

    public override void PlayDeactivateAnimation()
    {
        buttonImage.sprite = DeactivatedSprite;

        if (HeaderText != null)
        {
            HeaderText.color = DeactivatedTextColor;

            HeaderText.fontSharedMaterial = DeactivatedFontMaterial;
        }
    }
}

/*
 * Gives a button two looks, full opacity when active and half opacity when inactive, applied to
 * both its background image and its header text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FunRaceUIButton : ValueContainer
{
    public Button ActionButton;

    public TextMeshProUGUI HeaderText;
    public Image BackGroundImage;

    protected Color _halfAlphaBGColor;
    protected Color _fullAlphaBGColor;

    protected Color _halfAlphaHeaderColor;
    protected Color _fullAlphaHeaderColor;

    /// <summary>
    /// Must run before Activate or DeActivate. It captures the current RGB of the image and text
    /// and stores half- and full-alpha copies, so later calls only swap alpha.
    /// </summary>
    public void Setup()
    {
        ActionButton = GetComponent<Button>();
        _halfAlphaBGColor = new Color(BackGroundImage.color.r, BackGroundImage.color.g, BackGroundImage.color.b, 0.5f);
        _fullAlphaBGColor = new Color(BackGroundImage.color.r, BackGroundImage.color.g, BackGroundImage.color.b, 1f);

        _halfAlphaHeaderColor = new Color(HeaderText.color.r, HeaderText.color.g, HeaderText.color.b, 0.5f);
        _fullAlphaHeaderColor = new Color(HeaderText.color.r, HeaderText.color.g, HeaderText.color.b, 1f);
    }

    public virtual void Activate()
    {
        BackGroundImage.color = _fullAlphaBGColor;
        HeaderText.color = _fullAlphaHeaderColor;
    }

    public virtual void DeActivate()
    {
        BackGroundImage.color = _halfAlphaBGColor;
        HeaderText.color = _halfAlphaHeaderColor;
        // Also clears the shown value.
        SetEmptyValue();
    }
}

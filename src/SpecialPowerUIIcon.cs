using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One power-up icon of the character screens: the power-up's image on its mode background,
/// dimmed while the character has not reached the power-up's level, with a mark for each mode it
/// belongs to. The icon containers place it and pop it in from zero scale; a tap shows the
/// power-up's tooltip.
/// </summary>
public class SpecialPowerUIIcon : MonoBehaviour
{
    public Image BackgroundImage;
    public Image IconImage;

    /// <summary>
    /// One mark per game type in GameType order (run, rope, car).
    /// </summary>
    public GameObject[] GameModeMarks = new GameObject[0];

    /// <summary>
    /// Opacity of the image of a power-up the character has not reached yet.
    /// </summary>
    public float LockedOpacity = 0.4f;

    private int _id;
    private int _percentage;
    private bool _isJustUnlocked;
    private Vector3 _scale = Vector3.one;
    private RectTransform _rectTransform;

    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();

        // The skill strip's icons have no button; the character screens' icons do.
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(ShowTooltip);
        }
    }

    /// <summary>
    /// The power-up whose tooltip a tap shows.
    /// </summary>
    public void SetID(int id)
    {
        _id = id;
    }

    /// <summary>
    /// A just unlocked icon gives a short shake once it has popped in.
    /// </summary>
    public void SetJustUnlocked(bool isJustUnlocked)
    {
        _isJustUnlocked = isJustUnlocked;
    }

    /// <summary>
    /// The scale the icon has now is the one it pops back to after SetZeroScale. percentage fills
    /// the tooltip's {value} (power-ups carry none, so 0); masteryId and level are not shown.
    /// availableGameModes may be null (no marks).
    /// </summary>
    public void SetData(int id, Sprite icon, int percentage, int masteryId, int level, bool fadeIn, bool[] availableGameModes)
    {
        _id = id;
        _percentage = percentage;
        _scale = transform.localScale;

        IconImage.sprite = icon;
        IconImage.SetOpacity(fadeIn ? 1f : LockedOpacity);

        for (int i = 0; i < GameModeMarks.Length; i++)
        {
            GameModeMarks[i].SetActive(availableGameModes != null && availableGameModes[i]);
        }
    }

    public void SetSize(Vector2 size)
    {
        _rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Position relative to the container's centre.
    /// </summary>
    public void SetPosition(Vector2 position)
    {
        _rectTransform.anchoredPosition = position;
    }

    /// <summary>
    /// Hides the icon until PlayShowAnimation pops it in.
    /// </summary>
    public void SetZeroScale()
    {
        transform.localScale = Vector3.zero;
    }

    public void PlayShowAnimation(float duration)
    {
        transform.DOScale(_scale, duration).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (_isJustUnlocked)
            {
                transform.DOShakeScale(0.4f, 0.3f, 4, 20);
            }
        });
    }

    private void ShowTooltip()
    {
        Tooltip.ShowTooltip(LanguageManager.TooltipContentType.PowerupContent, _id);
        Tooltip.SetPercentage(_percentage);
        Tooltip.SetPosition(gameObject);
    }
}

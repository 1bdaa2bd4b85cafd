/*
 * Lays out the power-up icons that one character card unlocks at a single level in the selected
 * game mode, in up to two rows of five. RefreshUI stores the level and card and asks the base
 * class to refresh. The overrides supply IconContainer's icon-building, sizing, spacing and
 * placing steps, and PlaceIcons ends by restarting the add animation.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class OneLevelPowerUpIconContainer : IconContainer
{
    public CharacterUpgradePopUp CharacterUpgradePopUpReference;
    public TextMeshProUGUI noneText;

    public override void Init()
    {
        base.Init();

        // Five icons per row. Cell size never drops below 15, and spacing stays between 1 and 10
        // units.
        iconsCountOnRaw = 5;
        maxCellSize = 1000;
        minCellSize = 15;
        maxSpaceBetweenIcons = 10;
        minSpaceBetweenIcons = 1f;

        _animationTime = .5f;
    }

    /// <summary>
    /// Rebuilds on every call, even for the same card and level. isUpgrade is not read.
    /// </summary>
    public override void RefreshUI(int level, CharacterCard card, bool isUpgrade = false)
    {
        characterLevel = level;
        characterInfo = card;

        RefreshIconsUI();
    }

    public override void GenerateIcons()
    {
        // Only SelectedTab's mode is parsed, at exactly the stored level. An empty result shows
        // NONE instead of icons.
        CharacterInfoPowerUpParser parser = new CharacterInfoPowerUpParser(characterInfo.CharacterInfo, SelectedTab);

        List<IconInfo> ids = parser.GetPowerUpIdsInTargetedLevel(characterLevel);

        if (ids.Count > 0)
        {
            noneText.text = string.Empty;
        }
        else
        {
            noneText.text = "NONE";
        }

        for (int i = 0; i < ids.Count; i++)
        {
            AddIconToIconContainer(ids[i], true);
        }
    }

    public override void AddIconToIconContainer(IconInfo iconInfo, bool forceShow = false, bool[] availableGameModes = null)
    {
        var sprite = BaseUIManager.Instance.IconData.GetPowerUpIcon(iconInfo.Id);
        SpecialPowerUIIcon iconObject = IconsPool.GetIconObject();
        iconObject.transform.SetParent(transform);
        iconObject.transform.localScale = Vector3.one * 1.1f;
        iconObject.SetID(iconInfo.Id);

        bool shouldFadeIn = false;

        // An icon fades in when the card has reached its level. GenerateIcons passes forceShow as
        // true, so every icon it adds fades in.
        if (characterInfo.GetLevel() >= iconInfo.Level)
        {
            shouldFadeIn = true;
        }

        if (forceShow)
        {
            shouldFadeIn = true;
        }
       
        iconObject.SetJustUnlocked(false);
        iconObject.SetData(iconInfo.Id, sprite, 0, 0, characterLevel, shouldFadeIn, availableGameModes);
        // The background comes from the selected tab, so all icons in this container share one
        // mode background.
        iconObject.BackgroundImage.sprite = BaseUIManager.Instance.IconData.GetPowerupBackground(SelectedTab);
        icons.Add(iconObject);
    }

    public override void CalculateIconSizes()
    {
        float width = _rectTransform.sizeDelta.x;
        // Spacing starts at the midpoint of its range, (1 + 10) / 2 = 5.5.
        spaceBetweenIcons = (minSpaceBetweenIcons + maxSpaceBetweenIcons) / 2f;
        float height = _rectTransform.sizeDelta.y;

        int count = CharacterUpgradePopUpReference.GetBiggestIconCount();

        // Past five icons, the count is capped at one row and the height is halved so two rows
        // fit. For example, width 300 with 5 icons gives (300 - 4 × 5.5) / 5 = 55.6, which is then
        // clamped to the height or raised to 15.
        if (count > iconsCountOnRaw)
        {
            count = iconsCountOnRaw;
            height = _rectTransform.sizeDelta.y/2;
        }
        float resultWidth = (count - 1) * spaceBetweenIcons;
        float iconSize = (width - resultWidth) / count;

        if (iconSize > height)
        {
            iconSize = height;
        }
        else if (iconSize < minCellSize)
        {
            iconSize = minCellSize;
        }

        this.iconSize = new Vector2(iconSize, iconSize);
    }

    public override void CalculateSpaceBetweenIcons()
    {
        // Spreads the width left after the current gaps over those gaps, then clamps to 1..10. For
        // example, width 300, 5 icons and spacing 5.5 give (300 - 22) / 4 = 69.5, which is clamped
        // to 10.
        float totalWidth = _rectTransform.sizeDelta.x - (icons.Count - 1) * spaceBetweenIcons;
        float icontSpace = totalWidth / (icons.Count - 1);

        if (icontSpace > maxSpaceBetweenIcons)
        {
            icontSpace = maxSpaceBetweenIcons;
        }
        else if (icontSpace < minSpaceBetweenIcons)
        {
            icontSpace = minSpaceBetweenIcons;
        }

        spaceBetweenIcons = icontSpace;
    }

    public override void PlaceIcons()
    {
        float y = CalculateIconYPosition();
        float y2 = -y;
        int rawCount = icons.Count;
        if (rawCount > iconsCountOnRaw)
        {
            rawCount = iconsCountOnRaw;
        }

        // Moves the first icon in from the left edge by a twentieth of its size.
        float extraOffset = iconSize.x / 20;

        Vector2 pos = new Vector2(-_rectTransform.sizeDelta.x / 2 + iconSize.x / 2 + extraOffset, y);
        Vector2 posTwo = new Vector2(pos.x, y2);

        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].SetSize(iconSize);

            // The first five icons go on the row at y and the rest on the mirrored row at -y. Each
            // step moves one icon width plus one gap to the right.
            if (i < iconsCountOnRaw)
            {
                icons[i].SetPosition(pos);
                pos = new Vector2(pos.x + spaceBetweenIcons + iconSize.x, y);
            }
            else
            {
                icons[i].SetPosition(posTwo);
                posTwo = new Vector2(posTwo.x + spaceBetweenIcons + iconSize.x, y2);
            }

            icons[i].SetZeroScale();
        }

        // The string overload of StopCoroutine only stops coroutines that were started by name,
        // which matches this StartCoroutine call, so the animation restarts instead of running
        // twice.
        StopCoroutine("PlayAddIconAnimations");
        StartCoroutine("PlayAddIconAnimations");
    }
}

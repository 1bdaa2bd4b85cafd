using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the power-up icon strips of the character screens. RefreshUI takes a character and a
/// level; RefreshIconsUI gives the old icons back to the pool, lets the subclass generate the new
/// ones, then lays them out (icon size, spacing, positions) and pops them in one after another.
/// Layout values are in the container's rect units; positions are relative to its centre.
/// </summary>
public class IconContainer : UIObject
{
    public IconsPool IconsPool;

    /// <summary>
    /// The game mode whose power-ups a single-mode container shows.
    /// </summary>
    public GameType SelectedTab;

    protected List<SpecialPowerUIIcon> icons = new List<SpecialPowerUIIcon>();

    protected CharacterCard characterInfo;
    protected int characterLevel;

    protected Vector2 iconSize;
    protected float spaceBetweenIcons;
    protected float minSpaceBetweenIcons;
    protected float maxSpaceBetweenIcons;
    protected float minCellSize;
    protected float maxCellSize;

    /// <summary>
    /// Icons per row; more go on a second row.
    /// </summary>
    protected int iconsCountOnRaw;

    public virtual void RefreshUI(int level, CharacterCard card, bool isUpgrade = false)
    {
        characterLevel = level;
        characterInfo = card;

        RefreshIconsUI();
    }

    /// <summary>
    /// Needs a character set by RefreshUI first.
    /// </summary>
    public void RefreshIconsUI()
    {
        for (int i = 0; i < icons.Count; i++)
        {
            IconsPool.AddIconToPool(icons[i]);
        }
        icons.Clear();

        GenerateIcons();
        AllignIcons();
    }

    public void AllignIcons()
    {
        CalculateIconSizes();
        CalculateSpaceBetweenIcons();
        PlaceIcons();
    }

    public int GetIconCount()
    {
        return icons.Count;
    }

    public virtual void GenerateIcons()
    {
    }

    public virtual void CalculateIconSizes()
    {
    }

    public virtual void CalculateSpaceBetweenIcons()
    {
    }

    public virtual void PlaceIcons()
    {
    }

    /// <summary>
    /// One row sits on the centre line. Two rows sit half an icon plus half a gap above (this
    /// value) and below (its negative) it.
    /// </summary>
    public virtual float CalculateIconYPosition()
    {
        if (icons.Count <= iconsCountOnRaw)
        {
            return 0;
        }

        return iconSize.y / 2 + spaceBetweenIcons / 2;
    }

    /// <summary>
    /// Takes an icon from the pool and fills it. It is shown at full opacity when the card's own
    /// level has reached the power-up's level, or when forceShow is set. A power-up of several
    /// modes gets the multi-mode background, any other its own mode's. Power-ups of the level a
    /// character has just been upgraded to are marked as just unlocked.
    /// </summary>
    public virtual void AddIconToIconContainer(IconInfo iconInfo, bool forceShow = false, bool[] availableGameModes = null)
    {
        Sprite sprite = BaseUIManager.Instance.IconData.GetPowerUpIcon(iconInfo.Id);
        SpecialPowerUIIcon iconObject = IconsPool.GetIconObject();
        iconObject.transform.SetParent(transform);
        iconObject.transform.localScale = Vector3.one;
        iconObject.SetID(iconInfo.Id);

        int cardLevel = characterInfo.GetLevel();
        bool shouldFadeIn = forceShow || cardLevel >= iconInfo.Level;
        bool isJustUnlocked = CharacterManager.Instance.LastUpgradedCharID == characterInfo.CharacterInfo.id && iconInfo.Level == cardLevel;

        iconObject.SetJustUnlocked(isJustUnlocked);
        iconObject.SetData(iconInfo.Id, sprite, iconInfo.Percentage, 0, characterLevel, shouldFadeIn, availableGameModes);
        iconObject.BackgroundImage.sprite = GetIconBackground(iconInfo, availableGameModes);
        icons.Add(iconObject);
    }

    private Sprite GetIconBackground(IconInfo iconInfo, bool[] availableGameModes)
    {
        int modeCount = 0;
        for (int i = 0; availableGameModes != null && i < availableGameModes.Length; i++)
        {
            if (availableGameModes[i])
            {
                modeCount++;
            }
        }

        if (modeCount > 1)
        {
            return BaseUIManager.Instance.IconData.MultiPowerup;
        }

        return BaseUIManager.Instance.IconData.GetPowerupBackground(iconInfo.Type);
    }

    /// <summary>
    /// Started by name from PlaceIcons, after the icons were set to zero scale.
    /// </summary>
    protected IEnumerator PlayAddIconAnimations()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].PlayShowAnimation(_animationTime);
            yield return wait;
        }
    }
}

/*
 * Shows one icon for each distinct power-up a character card has at its level across three game
 * modes. Matching power-ups from different modes are merged into one icon with per-mode
 * availability flags. GenerateIcons parses each mode, groups ids by general type through
 * PowerupIdData, and adds the icons. The sizing and placing overrides lay them out in one or two
 * rows. Sibling containers agree on an icon count through the optional PowerUpsAreaRect, whose
 * gathered lists this class also resets.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpIconContainer : IconContainer
{
    public PowerUpsAreaRect RectContainer;

    public override void Init()
    {
        base.Init();
        CalculateMaxIconOnRaw();

        spaceBetweenIcons = 8f;

        _animationTime = .5f;
    }

    /// <summary>
    /// Row capacity assumes square icons half the rect height tall, so two rows fit. Width 400 and
    /// height 100 give 400 / 50 = 8 per row. This needs _rectTransform, so it runs after base.Init.
    /// </summary>
    private void CalculateMaxIconOnRaw()
    {
        iconsCountOnRaw = (int)(_rectTransform.rect.width / (_rectTransform.rect.height / 2f));
    }

    /// <summary>
    /// Ignores screenSize and hands the work to the base AllignIcons.
    /// </summary>
    public override void CalculateSize(Vector2 screenSize)
    {
        AllignIcons();
    }

    /// <summary>
    /// Rebuilds only when the tab actually changes.
    /// </summary>
    public void ShowSelectedTab(GameType type)
    {
        if (SelectedTab != type)
        {
            SelectedTab = type;
            RefreshIconsUI();
        }
    }

    public override void RefreshUI(int level, CharacterCard card, bool isUpgrade = false)
    {
        // Compares by reference. The same card object skips the rebuild unless isUpgrade forces
        // it, and the new level is only stored when a rebuild happens.
        if (characterInfo != card || isUpgrade)
        {
            characterLevel = level;
            characterInfo = card;

            RefreshIconsUI();
        }
    }

    public override void GenerateIcons()
    {
        // Index i serves as both the array slot and the GameType cast, so the three slots are the
        // modes with values 0, 1 and 2.
        List<IconInfo>[] iconArray = new List<IconInfo>[3];

        for (int i = 0; i < iconArray.Length; i++)
        {
            iconArray[i] = new List<IconInfo>();

            GameType type = (GameType)i;

            CharacterInfoPowerUpParser parser = new CharacterInfoPowerUpParser(characterInfo.CharacterInfo, type);

            List<IconInfo> powerIDList = new List<IconInfo>();

            // A level of zero or below falls back to the level 1 power-ups.
            if (characterLevel <= 0)
            {
                powerIDList = parser.GetPowerUpIdsInTargetedLevel(1);
            }
            else
            {
                powerIDList = parser.GetPowerUpIdsInTargetedLevel(characterLevel);
            }

            iconArray[i] = powerIDList;
        }

        List<IconColor> iconColors = new List<IconColor>();

        for (int i = 0; i < iconArray.Length; i++)
        {
            for (int j = 0; j < iconArray[i].Count; j++)
            {
                // Run entries are always appended as new icons. Other modes first look for an
                // entry with the same general type, including a Run one, and only set their flag
                // on it. For example, a ropeFreeze (103) met after a runFreeze (3) finds general
                // type 1 and marks Rope as available, so one icon covers both. The IconInfo kept
                // is the first one seen for that type.
                if (i != (int)GameType.Run)
                {
                    int arrayIndex = PowerupIdData.ConvertPowerupIDToGeneralType(iconArray[i][j].Id);
                    IconColor iconColor = GetIconColor(iconColors, arrayIndex);
                    if (iconColor == null)
                    {
                        // Flag positions follow the mode index i.
                        bool[] availableForGameModes = { false, false, false };
                        availableForGameModes[i] = true;
                        iconColor = new IconColor(arrayIndex, availableForGameModes, iconArray[i][j]);
                        iconColors.Add(iconColor);
                    }
                    else
                    {
                        iconColor.availableForGameModes[i] = true;
                    }
                }
                else
                {
                    bool[] availableForGameModes = { false, false, false };
                    availableForGameModes[i] = true;
                    int arrayIndex = PowerupIdData.ConvertPowerupIDToGeneralType(iconArray[i][j].Id);
                    IconColor iconColor = new IconColor(arrayIndex, availableForGameModes, iconArray[i][j]);
                    iconColors.Add(iconColor);
                }
            }
        }

        for (int i = 0; i < iconColors.Count; i++)
        {
            AddIconToIconContainer(iconColors[i].iconInfo, false, iconColors[i].availableForGameModes);
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with this general type, or null when there is
    /// none.
    /// </summary>
    private IconColor GetIconColor(List<IconColor> iconColors, int generalPowerupType)
    {
        for (int i = 0; i < iconColors.Count; i++)
        {
            if (iconColors[i].generalTypeId == generalPowerupType)
            {
                return iconColors[i];
            }
        }

        return null;
    }

    public override void CalculateIconSizes()
    {
        float width = _rectTransform.rect.width;
        float height = _rectTransform.rect.height;

        float resultWidth = 0;
        float iconSize = 0;

        int iconCount = icons.Count;

        // With a PowerUpsAreaRect, the count is the largest among all its containers, so each
        // container sizes its icons as if it held that many.
        if (RectContainer != null)
        {
            iconCount = RectContainer.GetIconCount(icons.Count);
        }

        // More than one row's worth means two rows share the height minus one gap, so height 100
        // and gap 8 give 46. Otherwise the width minus a full row's gaps is split by the icon
        // count: width 400, capacity 8 and 4 icons give (400 - 56) / 4 = 86.
        if (iconCount > iconsCountOnRaw)
        {
            resultWidth = spaceBetweenIcons;
            iconSize = (height - resultWidth) / 2;
        }
        else
        {
            resultWidth = (iconsCountOnRaw - 1) * spaceBetweenIcons;
            iconSize = (width - resultWidth) / iconCount;
        }

        // No icon may be taller than the container. Two icons in the example above would give 172,
        // which is cut to 100.
        if (iconSize > _rectTransform.rect.height)
        {
            iconSize = _rectTransform.rect.height;
        }

        this.iconSize = new Vector2(iconSize, iconSize);
    }

    /// <summary>
    /// Clears the widths and heights the shared area rect has gathered and restores the fixed
    /// 8-unit gap.
    /// </summary>
    public override void CalculateSpaceBetweenIcons()
    {
        if (RectContainer != null)
        {
            RectContainer.ResetContainers();
        }

        spaceBetweenIcons = 8f;
    }

    public override void PlaceIcons()
    {
        float y = CalculateIconYPosition();
        float y2 = -y;

        // The first icon's center sits half an icon in from the left edge. Each following icon
        // moves one icon width plus one gap to the right.
        Vector2 pos = new Vector2(iconSize.x / 2 - _rectTransform.rect.width / 2, y);
        Vector2 posTwo = new Vector2(pos.x, y2);

        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].SetSize(iconSize);

            // Icons from index iconsCountOnRaw onward go to the second row at -y.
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

        // Stopping by name before starting again keeps a single PlayAddIconAnimations run for the
        // freshly zero-scaled icons.
        StopCoroutine("PlayAddIconAnimations");
        StartCoroutine("PlayAddIconAnimations");
    }

    /// <summary>
    /// A single row is centered at 0. With two rows, each sits half an icon plus half a gap from
    /// the center, so an icon size of 46 and a gap of 8 give ±27 and leave an 8-unit gap between
    /// the rows.
    /// </summary>
    public override float CalculateIconYPosition()
    {
        if (icons.Count <= iconsCountOnRaw)
        {
            return 0;
        }
        else
        {
            float height = _rectTransform.rect.height;

            return iconSize.y / 2 + spaceBetweenIcons / 2;
        }
    }

    /// <summary>
    /// One merged icon: its general type, an availability flag array indexed by mode, and the
    /// IconInfo of the first power-up seen of that type.
    /// </summary>
    public class IconColor
    {
        public int generalTypeId;
        public bool[] availableForGameModes;
        public IconInfo iconInfo;

        public IconColor(int generalTypeId, bool[] availableForGameModes, IconInfo iconInfo)
        {
            this.generalTypeId = generalTypeId;
            this.availableForGameModes = availableForGameModes;
            this.iconInfo = iconInfo;
        }
    }
}

/// <summary>
/// Mode-specific power-up ids: Run uses 1-10, Rope 101-110 and Car 201-209.
/// </summary>
static public class PowerupIdData
{
    public const int runFreeze = 3;
    public const int runMine = 2;
    public const int runShield = 4;
    public const int runSpeeder = 1;
    public const int runTeleport = 5;
    public const int runLightning = 6;
    public const int runMagnet = 7;
    public const int runRocket = 8;
    public const int runSaw = 9;
    public const int runMissile = 10;

    public const int ropeFreeze = 103;
    public const int ropeMine = 102;
    public const int ropeShield = 104;
    public const int ropeSpeeder = 101;
    public const int ropeTeleport = 105;
    public const int ropeFog = 109;
    public const int ropeIncreaseSize = 106;
    public const int ropePropeller = 107;
    public const int ropeRocket = 108;
    public const int ropeMissile = 110;

    public const int carFreeze = 203;
    public const int carMine = 202;
    public const int carShield = 204;
    public const int carSpeeder = 201;
    public const int carTeleport = 205;
    public const int carMinimalization = 208;
    public const int carMissile = 206;
    public const int carUnbalancer = 207;
    public const int carNitro = 209;

    /// <summary>
    /// Maps a mode's power-up id to the type it shares with other modes, or -1 if the id is
    /// unknown. The mapping goes case by case, not by id % 100: carMissile 206 maps to 10 like
    /// runMissile, not to 6, which is runLightning's type.
    /// </summary>
    public static int ConvertPowerupIDToGeneralType(int powerupID)
    {
        switch (powerupID)
        {
            case runFreeze:
            case ropeFreeze:
            case carFreeze:
                return 1;

            case runMine:
            case ropeMine:
            case carMine:
                return 2;

            case runShield:
            case ropeShield:
            case carShield:
                return 3;

            case runSpeeder:
            case ropeSpeeder:
            case carSpeeder:
                return 4;

            case runTeleport:
            case ropeTeleport:
            case carTeleport:

                return 5;

            case runLightning:

                return 6;

            case runMagnet:

                return 7;

            case runRocket:
            case ropeRocket:

                return 8;

            case runSaw:

                return 9;

            case runMissile:
            case ropeMissile:
            case carMissile:

                return 10;

            case ropeFog:

                return 11;

            case ropeIncreaseSize:

                return 12;

            case ropePropeller:

                return 13;

            case carMinimalization:

                return 14;

            case carUnbalancer:

                return 15;

            case carNitro:

                return 16;
        }

        return -1;
    }
}

/*
 * Skill panel for one game mode that lists the power-up icons a character has at its current
 * level. Init labels the header and prepares the icon row. UpdateUI clears the row and refills it
 * from the parser, and ResizeWidth splits the panel width between the header and the icons.
 */
using TMPro;

public class SpecialPowerUIContainer : SkillContainer
{
    public TextMeshProUGUI HeaderText;
    public SkillIconContainerUI IconContainer;

    public override void Init()
    {
        base.Init();
        HeaderText.text = GetModeName();
        IconContainer.Init(Type);
    }

    void AddIconToIconContainer(int powerupId, GameType gameType)
    {
        IconContainer.AddIcon(BaseUIManager.Instance.IconData.GetPowerUpIcon(powerupId),
            BaseUIManager.Instance.IconData.GetPowerupBackground(gameType));
    }

    public override void ResizeWidth(float width)
    {
        _rectTransform.sizeDelta = new UnityEngine.Vector2(width, _rectTransform.sizeDelta.y);

        // The icons get the width the header leaves: 500 with a 120-wide header gives 380.
        float iconContainerWidth = width - HeaderText.GetComponent<UnityEngine.RectTransform>().sizeDelta.x;

        IconContainer.Resize(iconContainerWidth);
    }

    public override void UpdateUI(CharacterInfo card)
    {
        IconContainer.ResetUI();

        System.Collections.Generic.List<string>[] powers = new System.Collections.Generic.List<string>[3];

        powers[0] = card.GetCharacterLevelInfo(1).gameType[(int)Type].power;
        powers[1] = card.GetCharacterLevelInfo(2).gameType[(int)Type].power;
        powers[2] = card.GetCharacterLevelInfo(3).gameType[(int)Type].power;

        int currentLevel = 0;

        // A negative current level is shown as level 2.
        if (card.currentLevel < 0)
        {
            currentLevel = 2;
        }
        else
        {
            currentLevel = card.currentLevel;
        }

        CharacterInfoPowerUpParser parser = new CharacterInfoPowerUpParser(card, Type);
        System.Collections.Generic.List<IconInfo> powerupIDs = parser.GetPowerUpIds(currentLevel);

        for (int i = 0; i < powerupIDs.Count; i++)
        {
            AddIconToIconContainer(powerupIDs[i].Id, Type);
        }
    }
}

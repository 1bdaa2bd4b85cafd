using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The characters panel's scrolling list: one CharacterCard for every character of the config,
/// made from the card prefab under Content. Tapping a card raises OnCharacterCardChanged, which
/// shows that character in the panel.
/// </summary>
public class CharactersScrollViewUIObject : UIObject
{
    public GameObject CharacterCardPrefab;
    public Transform Content;

    private List<CharacterCard> _characterCards = new List<CharacterCard>();

    /// <summary>
    /// Needs the character config loaded; run once.
    /// </summary>
    public override void Init()
    {
        base.Init();

        List<CharacterInfo> characters = CharacterManager.Instance.GetAllCharactersFromConfig();
        for (int i = 0; i < characters.Count; i++)
        {
            CharacterCard card = Instantiate(CharacterCardPrefab, Content).GetComponent<CharacterCard>();
            card.CharacterInfo = characters[i];
            card.GetComponent<Button>().onClick.AddListener(() => EventManager.Instance.ChangeCharacterCard(card));
            _characterCards.Add(card);
        }
    }

    /// <summary>
    /// null when the config has no character with that id.
    /// </summary>
    public CharacterCard GetCharacterCard(int characterId)
    {
        for (int i = 0; i < _characterCards.Count; i++)
        {
            if (_characterCards[i].CharacterInfo.id == characterId)
            {
                return _characterCards[i];
            }
        }
        return null;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu images of the characters, one per skin. A character's skin at a level is named by its
/// config (CharacterManager.GetCharacterSkinName, e.g. "WoodenMask_Level2"); the image is looked
/// up by that name.
/// </summary>
[CreateAssetMenu(menuName = "Data/Character Skin Data Menu")]
public class CharacterSkinDataMenu : ScriptableObject
{
    [Serializable]
    public class CharacterSkin
    {
        public string SkinName;
        public Sprite Image;
    }

    public List<CharacterSkin> Skins = new List<CharacterSkin>();

    /// <summary>
    /// Shown for a skin name that has no image.
    /// </summary>
    public Sprite NullSprite;

    private Dictionary<string, Sprite> _skinsByName;

    /// <summary>
    /// Builds the lookup from the list; run again after the list changes.
    /// </summary>
    public void Init()
    {
        _skinsByName = new Dictionary<string, Sprite>();
        for (int i = 0; i < Skins.Count; i++)
        {
            _skinsByName[Skins[i].SkinName] = Skins[i].Image;
        }
    }

    public Sprite GetCharacterSkin(int characterId, int level)
    {
        string skinName = CharacterManager.Instance.GetCharacterSkinName(characterId, level);

        Sprite skin;
        if (_skinsByName.TryGetValue(skinName, out skin))
        {
            return skin;
        }

        return NullSprite;
    }
}

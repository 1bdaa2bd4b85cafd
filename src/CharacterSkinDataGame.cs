using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-race images of the characters for the vehicle mode, one per skin, each with the angle the
/// image is turned by to sit on the vehicle. Looked up by the skin name CharacterManager gives for
/// a character and level, as in CharacterSkinDataMenu.
/// </summary>
[CreateAssetMenu(menuName = "Data/Character Skin Data Game")]
public class CharacterSkinDataGame : ScriptableObject
{
    [Serializable]
    public class CharacterSkin
    {
        public string SkinName;
        public Sprite Image;
        public float Rotation;
    }

    public List<CharacterSkin> Skins = new List<CharacterSkin>();

    /// <summary>
    /// Shown, unturned, for a skin name that has no image.
    /// </summary>
    public Sprite NullSprite;

    private Dictionary<string, SpriteToRotationStruct> _skinsByName;

    public void Init()
    {
        _skinsByName = new Dictionary<string, SpriteToRotationStruct>();
        for (int i = 0; i < Skins.Count; i++)
        {
            _skinsByName[Skins[i].SkinName] = new SpriteToRotationStruct { Image = Skins[i].Image, Rotation = Skins[i].Rotation };
        }
    }

    public SpriteToRotationStruct GetCharacterSkin(int characterId, int level)
    {
        string skinName = CharacterManager.Instance.GetCharacterSkinName(characterId, level);

        SpriteToRotationStruct skin;
        if (_skinsByName.TryGetValue(skinName, out skin))
        {
            return skin;
        }

        return new SpriteToRotationStruct { Image = NullSprite, Rotation = 0f };
    }
}

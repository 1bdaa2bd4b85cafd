/*
 * Shared base for the skill and power-up parsers, holding the character and mode they read plus a
 * list-append helper.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterInfoParser
{
    protected CharacterInfo _currentCharacterInfo;
    protected GameType _currentMode;

    protected void CombineLists<T>(List<T> baseList, List<T> listToCombine)
    {
        for (int i = 0; i < listToCombine.Count; i++)
        {
            baseList.Add(listToCombine[i]);
        }
    }
}

/*
 * Places players on the podium and evens out their nickname text. The constructor sorts the given
 * places, calls OnPodium on each player with a matching ID, then sets every nickname to the
 * smallest current font size.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class PodiumManager
{
    List<Places> places;

    public PodiumManager(List<Places> places)
    {
        this.places = places;

        SetPlayersToPodium();
        FixNickNameTextFontSizes();
    }

    public void SetPlayersToPodium()
    {
        // Non-negative positions come first in ascending order and negative ones come last:
        // positions 2, -1 and 1 become 1, 2 and -1.
        places = places.OrderBy(o => o.position < 0).ThenBy(o => o.position).ToList();

        for (int i = 0; i < places.Count; i++)
        {
            for (int j = 0; j < FunRaceGameController.Instance.players.Count; j++)
            {
                if (FunRaceGameController.Instance.players[j].playerID == places[i].playerid)
                {
                    FunRaceGameController.Instance.players[j].OnPodium(places[i]);
                }
            }
        }
    }

    /// <summary>
    /// Auto sizing is turned off so the shared smallest size stays in place; with no players, Min
    /// throws InvalidOperationException.
    /// </summary>
    void FixNickNameTextFontSizes()
    {
        var fontList = GetFontSizeArray();
        float minFontSize = fontList.Min();
        SetFontSizeToNicknames(minFontSize);
    }

    float[] GetFontSizeArray()
    {
        // One slot per player, so the minimum comes only from real nickname sizes.
        var playerList = FunRaceGameController.Instance.players;
        float[] m_FontSizes = new float[playerList.Count];

        for (int i = 0; i < playerList.Count; i++)
        {
            m_FontSizes[i] = playerList[i].NicknameContainer.fontSize;
        }

        return m_FontSizes;
    }

    void SetFontSizeToNicknames(float fontSize)
    {
        var playerList = FunRaceGameController.Instance.players;

        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].NicknameContainer.enableAutoSizing = false;
            playerList[i].NicknameContainer.fontSize = fontSize;
        }
    }
}

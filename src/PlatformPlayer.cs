/*
 * Sets up one character on the results podium. It picks a Spine skin by character id and level,
 * plays an animation chosen by finishing rank, and fills a nickname label cut to at most five
 * characters. Rank 1 plays the win animation and gets a raised label, rank 4 plays the fail
 * animation, and every other rank idles.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PlatformPlayer : MonoBehaviour {
    public TextMeshPro NickNameContainer;
    public SpineAnimController AnimController;
    public void SetPlatformPlayerSetting( int id, string nickname,int level, int rank,bool isControlling)
    {
        // Lower ranks draw on top: rank 1 gets animation order 5 and label order 29, while rank 4
        // gets 2 and 26.
        AnimController.SetOrder(6 - rank);
        NickNameContainer.sortingOrder = 30 - rank;
        int MAX_CHARACTER = 5;
        string adjNickName = nickname;
        adjNickName = adjNickName.Length > MAX_CHARACTER ? adjNickName.Substring(0, MAX_CHARACTER) : adjNickName;
        AnimController.ChangeSkin(id, level);
        NickNameContainer.text = adjNickName;
        if (rank == 1)
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.win);
            RiseUpText(NickNameContainer, 0.5f);
        }
        else if (rank == 4)
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.fail);
        }
        else
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        }
        // Only players not under local control are forced to a white label; the controlling
        // player's label keeps its colour.
        if (!isControlling)
        {
            NickNameContainer.color = Color.white;
        }
    }

    void RiseUpText(TextMeshPro text, float height)
    {
        text.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, height);
    }
}

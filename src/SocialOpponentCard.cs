/*
 * An opponent card for the social lobby that shows a share-invite button while waiting and swaps
 * to the opponent's details once data arrives. SetOpponentData hides the share button and sets the
 * image and powerups at once. Coroutines then fill in the name and level after 0.75 s and, after
 * the activation time, grow the background and the text. CloseAnim reverses this order and brings
 * the share button back. Coroutines are started and stopped by string name, so renaming them
 * breaks those calls without any compile error.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SocialOpponentCard : OpponentCard
{
    /// <summary>
    /// This is the activation scale, set by SetSocialSize and reset to 1 after each deactivation.
    /// </summary>
    private float sizeModifier;

    public Button ShareButton;
    public InviteButtonUIObject ShareButtonUIObject;

    public override void Init()
    {
        base.Init();
        sizeModifier = 1;
        ShareButtonUIObject.Init();

        ShareButton.onClick.AddListener(ShareLobbyLink);
    }

    public void ShareLobbyLink()
    {
        // The link embeds the current social room name. A share sheet opens with it, and a
        // social-invite data event is logged.
        string link = "http://link.game.example/?room=" + RoomManager.instance.GetSocialRoomName();
        new NativeShare()
            .SetSubject("Join me in Fun Race!")
            .SetTitle("Invite Friends To Fun Race!")
            .SetText(link)
            .Share();
        DataEventManager.Instance.SetDataEvent(DataEventType.SOCIAL_INVITE);
    }

    public override void PlayActivateAnimation()
    {
        OpeningAnimation();
        _rectTransform.DOScale(sizeModifier, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScale(0, _animationTime);
        // The reset means the next activation uses full size unless SetSocialSize is called again
        // first.
        sizeModifier = 1;
        ClosingAnimation();
    }

    public override void ClosingAnimation()
    {
        // Stopping OpenAnim keeps a pending open sequence from regrowing the card after closing
        // has started.
        StopCoroutine("OpenAnim");
        StartCoroutine("CloseAnim");
    }

    public override void SetSocialSize(float sizeMod)
    {
        sizeModifier = sizeMod;
    }

    public override void SetOpponentData(CharacterData data)
    {
        ShareButtonUIObject.PlayDeactivateAnimation();
        // Name and level appear 0.75 s later, roughly as OpenAnim starts growing the card.
        StartCoroutine("SetNameDelayed", data);
        StartCoroutine("OpenAnim");
        Sprite s = SkinData.GetCharacterSkin(data.CharacterId, data.PlayerLevel);
        CharacterImage.sprite = s;
        SetPowerupImages(data);
        StopSearchingAnimation();
        _isDataSetted = true;
    }

    private IEnumerator SetNameDelayed(CharacterData data)
    {
        yield return new WaitForSeconds(0.75f);
        PlayerName.text = data.PlayerName;
        PlayerLevel.text = "Level " + data.PlayerLevel;
        PlayerName.alignment = TMPro.TextAlignmentOptions.Top;
    }

    public override void ResetCard()
    {
        StopCoroutine("SetPowerupIcons");
        CharacterImage.gameObject.SetActive(false);
        ShareButtonUIObject.PlayDeactivateAnimation();
        PlayerLevel.text = string.Empty;
        for (var i = 0; i < PowerupRects.Length; i++)
        {
            PowerupRects[i].ResetPowerupRect();
        }

        _isDataSetted = false;
        _searchingOpponentAnim.gameObject.SetActive(true);
        _searchingOpponentAnim.StopAnimation();

        // The text reads Waiting only on the social menu; elsewhere the previous name stays.
        if (IsOnSocialMenu)
        {
            PlayerName.text = "Waiting";
        }
    }

    public override void OpeningAnimation()
    {
        ShareButtonUIObject.PlayActivateAnimation();
        // Stopping CloseAnim keeps a pending close from shrinking the text or re-showing the share
        // button after reopening.
        StopCoroutine("CloseAnim");
    }

    private IEnumerator OpenAnim()
    {
        yield return new WaitForSeconds(_animationTime);

        ShareButtonUIObject.PlayDeactivateAnimation();

        // With _subAnimationTime at 1, the background tween takes 0.4 s and the text scale takes
        // 0.2 s.
        var bgAnimTime = (_subAnimationTime / 10) * 4;
        var powerAnimTime = (_subAnimationTime / 10) * 2;

        var powerAnimWait = new WaitForSeconds(powerAnimTime);

        BackgroundRect.DOSizeDelta(_activeBackgroundSize, bgAnimTime);

        yield return new WaitForSeconds(bgAnimTime);

        PlayerName.transform.DOScale(_activeRectSize, powerAnimTime);
        PlayerLevel.transform.DOScale(_activeRectSize, powerAnimTime);
    }

    private IEnumerator CloseAnim()
    {
        yield return new WaitForSeconds(_animationTime);

        var bgAnimTime = (_subAnimationTime / 10) * 4;
        var powerAnimTime = (_subAnimationTime / 10) * 2;

        var powerAnimWait = new WaitForSeconds(powerAnimTime);

        PlayerName.transform.DOScale(_deactiveRectSize, powerAnimTime);
        PlayerLevel.transform.DOScale(_deactiveRectSize, powerAnimTime);

        // The background waits a full bgAnimTime, longer than the text tween, so the text shrinks
        // before the background does.
        yield return new WaitForSeconds(bgAnimTime);

        BackgroundRect.DOSizeDelta(_deactiveBackgroundSize, bgAnimTime);

        yield return new WaitForSeconds(bgAnimTime);

        // The share button returns only after the background has finished shrinking.
        ShareButtonUIObject.PlayActivateAnimation();
    }
}

/*
 * Drives the character on the unlock and upgrade menu. It runs in from an off-screen point to the
 * middle, then plays a jump sequence that brings up the title, description and lower frame, and
 * finally the next button and the spinning flash. Leaving the menu runs it to the mirrored
 * off-screen point and hides it. The event handlers only set state: an upgrade event stores the
 * level and card and turns on upgrade mode, and an unlock event turns it off. The jump at the end
 * of the run-in picks the unlock or upgrade sequence from that flag.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UnlockedCharacterOnMenu : SlideableObject
{
    private Vector2 _playerSize = new Vector2();
    private Vector2 _menuPosition = new Vector2();
    private Vector2 _characterPanelPlayerPosition = new Vector2();
    private Vector2 _outOfScreenPos = new Vector2();
    private Vector2 _unlockedCharacterMenu = new Vector2();
    private bool goingToPanel = false;

    public UnlockFlashEffect unlockFlashEffect;
    public ShowNextCharacterButton showNextCharacterButton;
    public NewCharacterTitleUIObject characterTitleUIObject;
    public NewCharacterDescriptionUIObject characterDescriptionUIObject;
    public LowerDescriptionUIObject LowerFrameObject;
    public SkeletonAnimation _animationController;

    public float UpperSize = 5f;
    public float DownSize = 0.5f;
    public float halfWidth = 1.7f;

    private bool isUpgradeAnimation;
    private int characterUpgradedLevel;
    private CharacterCard characterCardToUpgrade;

    public ParticleSystem maskChangeParticle;

    public override void Init()
    {
        base.Init();
        // No menu is current yet, and the character stays hidden until a slide starts.
        _currentMenu = EMenu.none;

        CalculatePositions();
        showNextCharacterButton.Init();
        characterTitleUIObject.Init();
        characterDescriptionUIObject.Init();

        SetVisibility(false);

        // These are static events, so OnDestroy removes the same handlers to stop calls into a
        // destroyed object.
        EventManager.OnCharacterUnlocked += EventManager_OnCharacterUnlocked;
        EventManager.OnCharacterUpgrade += EventManager_OnCharacterUpgrade;
        EventManager.OnCharacterUpgradeFinish += EventManager_OnCharacterUpgradeFinish;
    }

    private void OnDestroy()
    {
        EventManager.OnCharacterUnlocked -= EventManager_OnCharacterUnlocked;
        EventManager.OnCharacterUpgrade -= EventManager_OnCharacterUpgrade;
        EventManager.OnCharacterUpgradeFinish -= EventManager_OnCharacterUpgradeFinish;
    }

    public override void CalculatePositions()
    {
        float _cameraWidth = CameraManager.Instance.GetScreenWidth();
        float _cameraHeight = CameraManager.Instance.GetScreenHeigh();

        _playerSize = new Vector2(3.0f, 1.7f);
        // Positions are in world units derived from camera size. For example, a camera width of 10
        // puts the off-screen start at x = -5 - 3 = -8 and the unlock spot at (0, 0.4 - 1.7) = (0,
        // -1.3).
        _menuPosition = new Vector2(-_cameraWidth / 4, -_playerSize.y);
        _outOfScreenPos = new Vector2(-_cameraWidth / 2 - _playerSize.x, -_playerSize.y);
        _unlockedCharacterMenu = new Vector2(0.0f, 0.4f - (_playerSize.y));

        CalculateCharactersPanelPosition(_cameraWidth, _cameraHeight);
    }

    private void CalculateCharactersPanelPosition(float width, float height)
    {
        float screenRatio = width / height;
        _characterPanelPlayerPosition = _menuPosition - new Vector2(0.5f, 0.0f);
    }

    public override void StartSlide(EMenu menu)
    {
        SetVisibility(true);
        Vector2 target;

        if (menu == EMenu.characterUnlocked)
        {
            // Entering the unlock menu first teleports the character to the off-screen start, so
            // every run-in begins from the same point.
            transform.position = _outOfScreenPos;
            target = _unlockedCharacterMenu;
            goingToPanel = true;
        }
        else
        {
            // Any other menu sends the character to the mirror of the off-screen start, keeping
            // its current y.
            target = new Vector3(-_outOfScreenPos.x, transform.position.y, transform.position.z);
            goingToPanel = false;
        }
        
        // Facing is set before the move, and scale x turns negative when the target lies to the
        // left.
        FixCharacterLookingDirection(target);

        // If the target is 0.2 units away or less, nothing here runs: no run animation, no jump,
        // no hide and no flash fade.
        if (System.Math.Abs(_transform.position.x - target.x) > 0.2f)
        {
            _animationController.AnimationName = "Run";
            
            if (goingToPanel)
            {
                // The run-in takes three animation times, and the jump sequence starts only on
                // arrival.
                _transform.DOLocalMove(target, _animationTime * 3f).OnComplete(
                    () =>
                    {
                        FlashAndJump();
                    });
            }
            else
            {
                _transform.DOLocalMove(target, _animationTime * 3f).OnComplete(
                    () =>
                    {
                        SetVisibility(false);
                    });
                
                // The flash starts shrinking at once while the character runs out.
                unlockFlashEffect.PlayDeactivateAnimation();
            }
        }
    }

    public override void EndSlide()
    {
        // Resets the character to face right at full scale when the slide ends.
        _transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

        // When heading to the panel, the jump coroutine controls the animations, so only the exit
        // switches back to Idle here.
        if(!goingToPanel)
        {
            _animationController.AnimationName = "Idle";
        }
    }

    private void FixCharacterLookingDirection(Vector2 target)
    {
        if (_transform.localPosition.x > target.x)
        {
            _transform.localScale = new Vector3(-1.4f, 1.4f, 1.4f);
        }
        else
        {
            _transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
    }

    private IEnumerator JumpAnimationUnlock()
    {
        _animationController.AnimationName = "Idle";
        // Looping is off so each jump part plays once, and it is turned back on together with Idle
        // at the end.
        _animationController.loop = false;
        
        LowerFrameObject.PlayActivateAnimation();
        characterTitleUIObject.PlayActivateAnimation();
        characterDescriptionUIObject.PlayActivateAnimation();
        LowerFrameObject.PlayActivateAnimation();

        // The jump parts are timed by fixed waits of 0.25, 0.3, 0.5 and 0.25 s, about 1.3 s in all
        // before the button and flash appear.
        yield return new WaitForSeconds(0.25f);
        _animationController.AnimationName = "Jump_Part1";
        yield return new WaitForSeconds(0.3f);
        _animationController.AnimationName = "Jump_Part2";
        yield return new WaitForSeconds(0.5f);
        _animationController.AnimationName = "Jump_Part3";
        yield return new WaitForSeconds(0.25f);
        showNextCharacterButton.PlayActivateAnimation();
        unlockFlashEffect.PlayActivateAnimation();
        _animationController.AnimationName = "Idle";
        _animationController.loop = true;
    }

    private IEnumerator JumpAnimationUpgrade()
    {
        _animationController.AnimationName = "Idle";
        _animationController.loop = false;
        
        LowerFrameObject.PlayActivateAnimation();
        characterTitleUIObject.PlayActivateAnimation();
        characterDescriptionUIObject.PlayActivateAnimation();
        LowerFrameObject.PlayActivateAnimation();

        yield return new WaitForSeconds(0.25f);
        _animationController.AnimationName = "Jump_Part1";
        yield return new WaitForSeconds(0.3f);
        _animationController.AnimationName = "Jump_Part2";
        yield return new WaitForSeconds(0.5f);
        _animationController.AnimationName = "Jump_Part3";
        // On the last jump part the upgrade plays the particles and sound, then swaps to the next
        // level's skin. For example, a stored level of 2 shows the level 3 skin.
        maskChangeParticle.Play();
        
        FunRaceSounds.AudioController.Instance.PlayUISound(FunRaceSounds.SoundTypes.lootCollected);
        
        // This reads the card stored by the upgrade event, so that event must fire before the
        // run-in ends.
        CharacterManager.Instance.ChangeUnlockedPlayerSkin(_animationController, characterCardToUpgrade.CharacterInfo.id, characterUpgradedLevel + 1);

        yield return new WaitForSeconds(0.25f);
        showNextCharacterButton.PlayActivateAnimation();
        unlockFlashEffect.PlayActivateAnimation();
        _animationController.AnimationName = "Idle";
        _animationController.loop = true;
    }

    private void FlashAndJump()
    {
        // The flag reflects whichever of the upgrade or unlock events fired last.
        if (!isUpgradeAnimation)
        {
            StartCoroutine("JumpAnimationUnlock");
        }
        else
        {
            StartCoroutine("JumpAnimationUpgrade");
        }
    }

    private void EventManager_OnCharacterUpgrade(int level, CharacterCard card)
    {
        // Only records state, which the upgrade jump reads later.
        isUpgradeAnimation = true;
        characterUpgradedLevel = level;
        characterCardToUpgrade = card;
    }

    private void EventManager_OnCharacterUpgradeFinish()
    {
        // Upgrade finish opens the same characterUnlocked menu used for unlocks, and the stored
        // flag selects the upgrade jump.
        BaseUIManager.Instance.ActivatePanel(EMenu.characterUnlocked);
    }

    private void EventManager_OnCharacterUnlocked(System.Collections.Generic.List<int> characters)
    {
        // Switches the next jump back to the unlock sequence.
        isUpgradeAnimation = false;
    }
}

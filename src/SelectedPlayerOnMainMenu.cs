/*
 * Moves the main-menu character when the menu changes. Init computes targets from the camera's
 * screen width and subscribes to EventManager.OnMenuSetted, whose handler passes each menu to the
 * base Slide. StartSlide picks a target: the menu spot, the characters-panel spot, or an
 * off-screen spot left of the screen for every other menu. It then flips the character to face the
 * move, plays Run and tweens local position. When the tween ends, the character is hidden if it
 * lies beyond half the screen width. EndSlide restores Idle and the right-facing scale.
 */
using UnityEngine;
using DG.Tweening;

public class SelectedPlayerOnMainMenu : SlideableObject
{
    private Vector2 _playerSize;
    private Vector2 _menuPosition;
    private Vector2 _characterPanelPlayerPosition;
    private Vector2 _outOfScreenPos;

    public Spine.Unity.SkeletonAnimation _animationController;

    public float UpperSize = 5;
    public float DownSize = 0.5f;

    public SpineAnimController SpineAnimController;

    private EMenu currentScene;

    public override void Init()
    {
        base.Init();
        _currentMenu = EMenu.none;
        CalculatePositions();
        EventManager.OnMenuSetted += EventManager_OnMenuSetted;
    }

    private void OnDestroy()
    {
        // The event is static-style on EventManager, so this unsubscribe stops it calling into a
        // destroyed object.
        EventManager.OnMenuSetted -= EventManager_OnMenuSetted;
    }

    public override void CalculatePositions()
    {
        var screenWidth = CameraManager.Instance.GetScreenWidth();
        var screenHeight = CameraManager.Instance.GetScreenHeigh();

        _playerSize = new Vector2(3f, 1.7f);
        // For a screen width of 10, the menu spot is (-2.5, -1.7) and the off-screen spot is (-8,
        // -1.7), which is half the width plus the 3-unit player width to the left.
        _menuPosition = new Vector2(-(screenWidth / 4), -_playerSize.y);
        _outOfScreenPos = new Vector2(-(screenWidth / 2) - _playerSize.x, -_playerSize.y);

        CalculateCharactersPanelPosition(screenWidth, screenHeight);
    }

    private void CalculateCharactersPanelPosition(float width, float height)
    {
        float screenRatio = width /height;

        // The characters-panel spot is the menu spot shifted 0.5 units left, at the same height.
        _characterPanelPlayerPosition = _menuPosition - new Vector2( 0.5f, 0);
    }

    public override void StartSlide(EMenu menu)
    {
        Vector2 targetPos;
        switch (menu)
        {
            case EMenu.play:
                targetPos = _outOfScreenPos;
                break;
            case EMenu.characters:
                targetPos = _characterPanelPlayerPosition;
                break;
            case EMenu.main:
                targetPos = _menuPosition;
                break;
            case EMenu.none:
                targetPos = _outOfScreenPos;
                break;
            case EMenu.market:
                targetPos = _outOfScreenPos;
                break;
            case EMenu.settings:
                targetPos = _outOfScreenPos;
                break;
            case EMenu.social:
                targetPos = _outOfScreenPos;
                break;
            default:
                targetPos = _outOfScreenPos;
                break;
        }
        FixCharacterLookingDirection(targetPos);
        _animationController.AnimationName = "Run";
        _transform.DOLocalMove(targetPos, _animationTime).OnComplete(() => { CheckRenderable(); });
        currentScene = menu;
    }

    private void CheckRenderable()
    {
        float screenWith = CameraManager.Instance.GetScreenWidth() / 2;
        // This compares world x against half the screen width, so a character resting at the
        // off-screen target is hidden while on-screen targets stay visible.
        if (_transform.position.x < -screenWith || _transform.position.x > screenWith)
        {
            SetVisibility(false);
        }
    }

    public override void EndSlide()
    {
        _animationController.AnimationName = "Idle";
        _transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
    }

    private void FixCharacterLookingDirection(Vector2 target)
    {   
        // A negative X scale mirrors the character to face left when the target is to its left. An
        // equal x keeps it facing right.
        if(_transform.localPosition.x > target.x)
        {
            _transform.localScale = new Vector3(-1.4f, 1.4f, 1.4f);
        }
        else
        {
            _transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
    }

    private void EventManager_OnMenuSetted(EMenu menu)
    {
        Slide(menu);
    }
}

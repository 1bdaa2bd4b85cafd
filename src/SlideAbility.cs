/*
 * Runs the player's slide. A down press on the ground halves the collider and ray height and
 * starts a timer. Each update counts the timer down and stands the player back up once it has
 * expired and nothing blocks the space overhead.
 */
using UnityEngine;

public class SlideAbility : PlayerAbility
{
    public float slideTime;
    private float _slideTimer;

    public SlideAbility()
    {
    }

    public override void AbilityUpdate()
    {
        if (_player.IsSliding())
        {
            _slideTimer -= Time.deltaTime;

            if (_slideTimer <= 0 && CanStandUp())
            {
                _player.rayColliderHeight *= 2;
                _player.SetIsSliding(false);
                _player.ChangeCharacterMotionState(SpineAnimationTypes.run);
                _player._collider.size = new Vector2(_player._collider.size.x, _player._collider.size.y * 2);
                _player._collider.offset = new Vector2(_player._collider.offset.x, 0);
                _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.slide, false));
            }
        }
    }

    /// <summary>
    /// Casts upward from the player's left edge, half the collider width from its position, over
    /// the collider height against the player's layer mask. Any hit keeps the slide going while the
    /// timer keeps falling below zero.
    /// </summary>
    bool CanStandUp()
    {
        if (Physics2D.Raycast(_player.transform.position - (new Vector3(_player.colliderWidth/2, 0, 0)), Vector2.up, _player.colliderHeight, (int)_player.lm).collider)
            return false;
        else
            return true;
    }

    public void Slide()
    {
        // A new slide cannot start until the timer from the previous one has run out and the
        // player has stood up.
        if (_slideTimer <= 0 && !_player.IsSliding())
        {
            StartSlide();
            _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.slide, true));
        }
    }
    void StartSlide()
    {
        _player.SetIsSliding(true);
        _slideTimer = slideTime;
        // Halving the height and moving the offset down by half the new height keeps the bottom
        // edge in place: height 2 with offset 0 becomes height 1 with offset -0.5, and the bottom
        // stays at -1.
        _player._collider.size = new Vector2(_player._collider.size.x, _player._collider.size.y / 2);
        _player._collider.offset = new Vector2(_player._collider.offset.x, (_player._collider.size.y / 2) * -1);
        _player.rayColliderHeight /= 2f;
        _player.ChangeCharacterMotionState(SpineAnimationTypes.slide);
    }

    /// <summary>
    /// The slide animation and message are sent whenever the ground checks pass, even if Slide
    /// itself did nothing.
    /// </summary>
    public override void DownButtonClicked()
    {
        if (CanSlide())
        {
            Slide();
            _player.ChangeCharacterMotionState(SpineAnimationTypes.slide);
            _player.SendSlideMessage();
        }
    }

    public override bool CanSlide()
    {
        return _player.NewGroundCheck() && _player.GetOnGround();
    }
}

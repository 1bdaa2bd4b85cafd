/*
 * Base for player abilities: InitAbility stores the owning Player, and subclasses override the
 * update, input, state and property hooks, which do nothing by default, while CanJump and CanSlide
 * allow both.
 */
using UnityEngine;

public class PlayerAbility : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps Unity from saving the player reference; it is set through InitAbility.
    /// </summary>
    [System.NonSerialized]
    public Player _player;

    public void InitAbility(Player player)
    {
        _player = player;
    }

    public virtual void AbilityUpdate() { }

    public virtual void AbilityStart() { }

    public virtual void AbilityFixedUpdate() { }

    public virtual void UpButtonClicked(int jumpCount) { }

    public virtual void DownButtonClicked() { }

    public virtual bool CanJump()
    {
        return true;
    }

    public virtual bool CanSlide()
    {
        return true;
    }

    public virtual void Stop(float duration, bool immediateStop)
    { }

    public virtual void PlayerStateChanged() { }

    public virtual void OnGround(bool isOnGround = true) { }

    public virtual void SetProperty(AbilityType ability, params object[] parameters) { }
}

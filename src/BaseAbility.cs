using UnityEngine;

/// <summary>
/// Base for the rope and car abilities, the BasePlayer form of PlayerAbility: every hook does
/// nothing by default and jumping is allowed. Subclasses keep their own typed player reference.
/// </summary>
public class BaseAbility : MonoBehaviour
{
    public virtual void InitAbility(BasePlayer player) { }

    public virtual void AbilityStart() { }

    public virtual void AbilityUpdate() { }

    public virtual void AbilityFixedUpdate() { }

    public virtual void PlayerStateChanged() { }

    public virtual void JumpButtonClick() { }

    public virtual void UpButtonMouseDown() { }

    public virtual void UpButtonMouseUp() { }

    public virtual void OnGround() { }

    public virtual void FinishGame() { }

    public virtual bool CanJump()
    {
        return true;
    }

    public virtual void Stop(float duration, bool immediateStop = true)
    { }
}

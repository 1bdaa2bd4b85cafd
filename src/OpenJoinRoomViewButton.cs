/*
 * Same as the create-room opener: activation and deactivation toggle the GameObject immediately,
 * without animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenJoinRoomViewButton : ButtonUIObject
{
    public override void PlayActivateAnimation()
    {
        gameObject.SetActive(true);
    }

    public override void PlayDeactivateAnimation()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Button that shows and hides itself at once by switching its GameObject on and off instead of
 * tweening.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenCreateRoomViewButton : ButtonUIObject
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

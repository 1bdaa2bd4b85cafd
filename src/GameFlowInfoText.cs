/*
 * Defines pooled info entries for the game flow display, filled from a GameFlowInfoStruct. Each
 * entry is set up by Init with its GameFlowInfo owner, receives data through SetData, and is
 * removed either after a countdown or at once. Each subclass's Destroy takes the entry off the
 * owner's current list, returns it to the pool for its own type, hides it and reparents it to the
 * owner. The three subclasses build on each other, adding an icon and then a right-hand text.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public struct GameFlowInfoStruct
{
    public string   LeftText;
    public string   RightText;
    public string   Message;
    public Sprite   Icon;
    public int      Id;
}



public class GameFlowInfoText : MonoBehaviour
{
    protected Transform                     textTransform;
    protected GameFlowInfo                  gameFlowInfoReference;

    public void Init(GameFlowInfo gameFlowInfo)
    {
        gameFlowInfoReference   = gameFlowInfo;
        textTransform = GetComponent<Transform>();
    }

    public virtual void SetData(GameFlowInfoStruct infoStruct)
    {

    }

    /// <summary>
    /// Strings over five characters are cut to six plus a dot: "Racer123" becomes "Racer1.", while
    /// "Racer" stays as it is.
    /// </summary>
    protected string GetLenghtFixedText(string rightText)
    {
        string newLengthText = rightText.Length > 5 ? rightText.Substring(0, 6) + "." : rightText;
        return newLengthText;
    }

    public void SetParent(Transform parent)
    {
        textTransform.parent = parent;
        // Resets local scale after reparenting, since assigning parent keeps world scale and would
        // otherwise leave the entry scaled by the new parent.
        textTransform.localScale = Vector3.one;
    }

    public void SetDestroyCountdown(float time)
    {
        // Restarts the timer rather than stacking a second one; a string-named StopCoroutine
        // matches the string-named start.
        StopCoroutine("WaitAndDestroy");
        StartCoroutine("WaitAndDestroy", time);
    }

    IEnumerator WaitAndDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy();
    }

    protected virtual void Destroy()
    {
        
    }

    public void ImmediateDestroy()
    {
        CancelDestroyCountdown();
        Destroy();
    }

    protected void CancelDestroyCountdown()
    {
        StopCoroutine("WaitAndDestroy");
    }
}

public class JustTextUI : GameFlowInfoText
{
    public TextMeshProUGUI LeftTextContainer;

    public override void SetData(GameFlowInfoStruct infoStruct)
    {
        // The message is appended directly after the shortened left text, with no separator.
        LeftTextContainer.text = GetLenghtFixedText(infoStruct.LeftText)  + infoStruct.Message;
    }

    protected override void Destroy()
    {
        gameFlowInfoReference.RemoveFromCurrents(this);
        gameFlowInfoReference.AddJustTextToPool(this);
        gameObject.SetActive(false);
        textTransform.SetParent(gameFlowInfoReference.transform);
        CancelDestroyCountdown();
    }
}

public class OneTextUI : JustTextUI
{
    public Image IconContainer;

    public override void SetData(GameFlowInfoStruct infoStruct)
    {
        base.SetData(infoStruct);
        IconContainer.sprite = infoStruct.Icon;
    }

    protected override void Destroy()
    {
        gameFlowInfoReference.RemoveFromCurrents(this);
        gameFlowInfoReference.AddOneTextToPool(this);
        gameObject.SetActive(false);
        textTransform.SetParent(gameFlowInfoReference.transform);
        CancelDestroyCountdown();
    }
}

public class TwoTextUI : OneTextUI
{
    public TextMeshProUGUI RightTextContainer;

    public override void SetData(GameFlowInfoStruct infoStruct)
    {
        base.SetData(infoStruct);
        RightTextContainer.text = GetLenghtFixedText(infoStruct.RightText);
    }

    protected override void Destroy()
    {
        gameFlowInfoReference.RemoveFromCurrents(this);
        gameFlowInfoReference.AddTwoTextToPool(this);
        gameObject.SetActive(false);
        textTransform.SetParent(gameFlowInfoReference.transform);
        CancelDestroyCountdown();
    }
}

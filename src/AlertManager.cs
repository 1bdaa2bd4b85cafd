/*
 * Puts a message on a panel and hides the panel after the given seconds, using a coroutine that
 * waits and then runs a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertManager : MonoBehaviour
{
    public GameObject panel;
    public Text text;
    public static AlertManager instance;

    void Awake()
    {
        // Each Awake overwrites instance, so the last one woken wins.
        instance = this;
    }

    public void ShowAlertMessage(string message, float duration)
    {
        text.text = message;
        panel.SetActive(true);
        StartCoroutine(AfterTime(duration, () =>
        {
            panel.SetActive(false);
        }));
    }

    IEnumerator AfterTime(float duration, System.Action callback)
    {
        yield return new WaitForSeconds(duration);
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}

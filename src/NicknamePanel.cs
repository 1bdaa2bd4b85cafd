/*
 * Panel that lets the player pick a nickname. The Done button is enabled only while the field has
 * text, and Done sends the name to the server over the TCP socket as message 151. The reply is
 * handled on the main thread. On success the returned username is stored in PlayerPrefs and the
 * panel closes; on failure a popup is shown. Init runs from Start.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NicknamePanel : PanelManager
{
    public TMP_InputField NickInputField;
    private string initialUserName;
    public Button DoneButton;

    private void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        initialUserName = string.Empty;
        NickInputField.text = string.Empty;

        ValueChanged();
        // AddListener appends, so every Init call adds another handler to each event.
        NickInputField.onValueChanged.AddListener((string a) => { ValueChanged(); });
        DoneButton.onClick.AddListener(Done);
    }

    public void Done()
    {
        string newNickName = NickInputField.text;
        ChangeUsername(newNickName);
    }

    public void ValueChanged()
    {
        int letterCount = NickInputField.text.Length;
        if (letterCount > 0)
            DoneButton.interactable = true;
        else
            DoneButton.interactable = false;
    }

    public void ChangeUsername(string username)
    {
        // A name equal to the stored initial one needs no request: the popup flag is reset and the
        // panel closes.
        if (username == initialUserName)
        {
            PlayerPrefs.SetInt("NickNamePopupShown", 0);
            Destroy();
        }

        else
        {
            BaseUIManager.Instance.ShowLoadingPopUp();
            // The reply handler is registered before SendJson so it is in place when the answer
            // arrives. The work is enqueued because Unity objects must be touched on the main
            // thread.
            SocketTCP.Instance.Listen(151, (action, response) =>
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    BaseUIManager.Instance.DeactivatePanel(EMenu.loading);

                    Dictionary<string, string> responseJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                    if (responseJson["status"] == "ok")
                    {
                        PlayerPrefs.SetInt("NickNamePopupShown", 0);
                        PlayerPrefs.SetString("username", responseJson["username"]);
                        Destroy();
                    }
                    else
                    {
                        string msg;

                        // Error code "15" selects the length message; every other failure is
                        // reported as a taken name.
                        if (responseJson["errcode"] == "15")
                            msg = "Your name cannot be shorter than 3, longer than 11 characters.";
                        else
                            msg = "Another player uses this name.";

                        EventManager.Instance.SetDefaultPopupMessage(popupResponse => { }, msg, true, true, false);
                    }
                });
            }, true);
            string message = JsonConvert.SerializeObject(new Dictionary<string, string> { { "newusername", username } });
            SocketTCP.Instance.SendJson(151, message);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}

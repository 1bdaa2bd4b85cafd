/*
 * Keeps the player's nickname in PlayerPrefs: on first start it stores "Guest" plus a number from
 * 100 to 999, shows it in the field, and saves edits.
 */
using UnityEngine;
using TMPro;

public class NicknameHandler : MonoBehaviour
{
    public TMP_InputField NicknameInputField;
    string _name;

    void Start()
    {
        if (!PlayerPrefs.HasKey("Nickname"))
        {
            PlayerPrefs.SetString("Nickname", "Guest" + Random.Range(100, 1000));
        }
        _name = PlayerPrefs.GetString("Nickname");
        NicknameInputField.text = _name;
    }

    public void NicknameEntered()
    {
        _name = NicknameInputField.text;
        PlayerPrefs.SetString("Nickname", _name);
    }
}

using UnityEngine;

public class LanguageGroupElement : TextGroupElement
{
    public int translationID;

    public void SetTranslation(string[] translations)
    {
        string debugTranslation = text.text;
        string newTranslation = translations[translationID];
        // translationID must be a valid index into translations or this throws.
        text.text = translations[translationID];
    }
}

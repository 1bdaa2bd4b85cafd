using UnityEngine;

public class LanguageGroup : TextGroup
{
    public LanguageGroupElement[] languageElements;

    public override void Init(LanguageManager languageManager)
    { 
        base.Init(languageManager);

        for (int i = 0; i < languageElements.Length; i++)
        {
            languageElements[i].Init();
        }
    }

    protected override void SetTextChanges()
    {
        // Each element picks its own string from this group's array by translationID.
        string[] translations = languageManager.GetTranslationGroup(textGroupType);

        for (int i = 0; i < languageElements.Length; i++)
        {
            languageElements[i].SetTranslation(translations);
        }
    }
}

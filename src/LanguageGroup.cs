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
        // Each element picks its own string from this group's array by translationID; a type
        // with no array in the language file leaves the texts as they are.
        string[] translations = languageManager.GetTranslationGroup(textGroupType);
        if (translations == null)
            return;

        for (int i = 0; i < languageElements.Length; i++)
        {
            languageElements[i].SetTranslation(translations);
        }
    }
}

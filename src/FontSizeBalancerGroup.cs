using TMPro;
using UnityEngine;

public class FontSizeBalancerGroup : TextGroup
{
    public TextMeshProUGUI[] fontElements;

    public override void Init(LanguageManager languageManager)
    {
        base.Init(languageManager);

        // Only CommonsValue groups follow the commons event; OnDestroy repeats the same check, so
        // textGroupType must not change in between.
        if (textGroupType == LanguageManager.TextContentType.CommonsValue)
            CommonsPanelManager.OnCommonsChanged += SetTextChanges;
    }

    void OnDestroy()
    {
        if (textGroupType == LanguageManager.TextContentType.CommonsValue)
            CommonsPanelManager.OnCommonsChanged -= SetTextChanges;
    }

    public void ResizeToSmallest()
    {
        // Needs at least one element, or this throws. E.g. sizes 36, 30 and 32 all become 30.
        float smallest = fontElements[0].fontSize;
        // find smallest font size
        for (int i = 0; i < fontElements.Length; i++)
        {
            float fontSize = fontElements[i].fontSize;
            if (fontSize < smallest)
                smallest = fontSize;
        }
        // set all elements font size to smallest
        for (int i = 0; i < fontElements.Length; i++)
        {
            // Auto sizing is switched off so TextMesh Pro keeps the shared size.
            fontElements[i].enableAutoSizing = false;
            fontElements[i].fontSize = smallest;
        }
    }

    protected override void SetTextChanges()
    {
        ResizeToSmallest();
    }
}

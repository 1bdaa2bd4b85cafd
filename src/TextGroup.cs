/*
 * Base for UI groups that redraw their texts whenever LanguageManager raises LanguageChanged.
 */
using UnityEngine;

public abstract class TextGroup : MonoBehaviour
{
    public LanguageManager.TextContentType textGroupType;

    protected LanguageManager languageManager;

    public virtual void Init(LanguageManager languageManager)
    {
        this.languageManager = languageManager;
        LanguageManager.LanguageChanged += SetTextChanges;
    }

    protected abstract void SetTextChanges();

    /// <summary>
    /// Unsubscribing here stops the static event from calling groups that have been destroyed.
    /// </summary>
    private void OnDestroy()
    {
        LanguageManager.LanguageChanged -= SetTextChanges;
    }
}

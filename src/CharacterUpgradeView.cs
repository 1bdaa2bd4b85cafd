using UnityEngine;

/// <summary>
/// Base of the views of what a character's next level takes and brings. The subclass stores the
/// shown card and its level, then RefreshUI redraws from them.
/// </summary>
public class CharacterUpgradeView : MonoBehaviour
{
    protected CharacterCard currentCharacterInfo;

    /// <summary>
    /// 0 or less while the character is not owned.
    /// </summary>
    protected int currentCharacterLevel;

    public virtual void RefreshUI()
    {
    }
}

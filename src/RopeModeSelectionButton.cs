using UnityEngine;

/// <summary>
/// The rope mode's button on the play panel. Besides the mode button's animations it can show
/// the tooltip about the rope mode next to itself (the menu tutorial does so when it is tapped).
/// </summary>
public class RopeModeSelectionButton : ModeSelectionButton
{
    /// <summary>
    /// Miscellaneous tooltip 0; 1 and 2 are the chest tooltips.
    /// </summary>
    public void ShowTooltip()
    {
        Tooltip.ShowTooltip(LanguageManager.TooltipContentType.Miscellaneous, 0);
        Tooltip.SetPosition(gameObject);
    }
}

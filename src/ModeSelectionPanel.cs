/*
 * Panel with no behaviour of its own; each override only calls PanelManager's version.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectionPanel : PanelManager
{
    public override void Init()
    {
        base.Init();
    }

    public override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}

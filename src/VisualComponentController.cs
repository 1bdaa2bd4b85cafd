using UnityEngine;

public class VisualComponentController : MonoBehaviour
{
    public PlayerVisualComponent[] VisualComponents;

    public void Initialize(BasePlayer player)
    {
        // Must run before any SendVisualChanges.
        for (int i = 0; i < VisualComponents.Length; i++)
        {
            VisualComponents[i].Init(player);
        }
    }

    /// <summary>
    /// Every component gets every message and filters by its own type.
    /// </summary>
    public void SendVisualChanges(VisualComponentArgs componentArgs)
    {
        for (int i = 0; i < VisualComponents.Length; i++)
        {
            VisualComponents[i].ApplyChanges(componentArgs);
        }
    }
}

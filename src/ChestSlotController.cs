/*
 * Holds four SlotChest references set in the editor; both setup methods are empty.
 */
using UnityEngine;

public class ChestSlotController : MonoBehaviour
{
    public SlotChest Chest1;
    public SlotChest Chest2;
    public SlotChest Chest3;
    public SlotChest Chest4;

    public void Init()
    {
    }

    private void InitChests()
    {
    }
}

/*
 * At start-up, copies the player's saved slots into `inventory` and fills each slot label with the
 * quantity of that slot's first entry. The label is left blank when the first prop ID is 0.
 * `slots` must be at least as long as `inventory`.
 */
using UnityEngine;
using System.Linq;

public class Inventory : MonoBehaviour
{
    public Pickable[] inventory;
    public InventorySlotUI[] slots;
    public bool runInEditMode;
    int i;

    private void Start()
    {
        inventory = SaveLoadManager.Instance.playerSlots.ToArray();
        InitInventory();
    }

    public void InitInventory()
    {
        for (i = 0; i < inventory.Length; i++)
        {
            // Only index 0 of each prop's parallel arrays is shown, so a zero ID is treated as an
            // empty slot.
            if (inventory[i].propID[0] != 0) slots[i].slotQuantity.text = "" + inventory[i].quantity[0];
            else slots[i].slotQuantity.text = "";
        }
    }
}

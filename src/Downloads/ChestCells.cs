/*
 * Binds each MyId cell to the matching slot of the chest currently held by the Interactions
 * script, then enables the cells and refreshes their displays. SaveData forwards to that chest, so
 * OpenChest must run first.
 */
using UnityEngine;
using PROJECT.Scripts;

public class ChestCells : MonoBehaviour
{
    public MyId[] myIdScripts;
    public Interactions actionsScript;
    Chest chest;

    public void OpenChest()
    { 
        chest = actionsScript.chest;
        int i = 0;
        foreach (var element in myIdScripts)
        {
            // Cells map to slots by position, so chest.slots needs at least as many entries as
            // myIdScripts.
            element.slot = chest.slots[i]; 
            element.enabled = true;
            i++;
        }
        MyIdEnable();
    }
    public void MyIdEnable()
    {
        int i = 0;
        foreach (var element in myIdScripts)
        {
            element.enabled = true;
            element.SetID_in_that_cell();
            i++;
        }
    }
    public void SaveData() => chest.SaveData();

}

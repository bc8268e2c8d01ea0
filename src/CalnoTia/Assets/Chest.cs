/*
 * Saves and restores a chest's slot contents with ES2, as four parallel int lists (IDs,
 * conditions, quantities, stack limits) stored under keys that end in chestId. LoadData copies the
 * saved lists into index 0 of each slot's arrays. SaveData first calls UpdateData to copy the slot
 * values back into the lists, then writes all four.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
    public int chestId;
    public List<Pickable> slots;
    public List<int> IDs;
    public List<int> conds;
    public List<int> quants;
    public List<int> stacks;

    public void LoadData()
   {
       // Only the IDs key is checked; when it exists, all four lists are loaded together.
       if(ES2.Exists("IDs_"+chestId)){
            IDs = ES2.LoadList<int>("IDs_"+chestId);
            conds = ES2.LoadList<int>("Conds_"+chestId);
            quants = ES2.LoadList<int>("Quants_"+chestId);
            stacks = ES2.LoadList<int>("Stacks_"+chestId);

        int i = 0;
        // Each list is read by slot position, so each saved list needs at least as many entries as
        // there are slots.
        foreach (var slot in slots)
        {
            slot.propID[0] = IDs[i];
            slot.propCond[0] = conds[i];
            slot.quantity[0] = quants[i];
            slot.maxStack[0] = stacks[i];
            i++;
        }
       }
    }
    public void UpdateData()
{
    // Writes into the existing lists by index, so the lists must already hold one entry per slot.
    int i = 0;
        foreach (var slot in slots)
        {
            IDs[i] = slot.propID[0];
            conds[i] = slot.propCond[0];
            quants[i] = slot.quantity[0];
            stacks[i] = slot.maxStack[0];
            i++;
        }
    }

    public void SaveData()
{
    UpdateData();
    
    ES2.Save(IDs, "IDs_"+chestId);
    ES2.Save(conds, "Conds_"+chestId);
    ES2.Save(quants, "Quants_"+chestId);
    ES2.Save(stacks, "Stacks_"+chestId);
}
    
}

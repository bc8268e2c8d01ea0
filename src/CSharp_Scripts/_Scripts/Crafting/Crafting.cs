/*
 * Checks and performs one recipe against the player's inventory slots. Start copies the slot list
 * from SaveLoadManager, so Check and Craft must not run before it. Check totals the held amounts
 * of up to two ingredient ids and sets bttnAct when all are met and a slot can take the result.
 * Craft consumes ingredients from the smallest stacks first, places the result and re-runs Check
 * with the toggle it last saw. AddFish places a caught fish in the same slots; only index 0 of
 * each slot's arrays is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Crafting : MonoBehaviour
{
    public int resultId;
    public int resultQ;
    public int resultMS;
    public int resultC;
    public int[] neededIds;
    public int[] neededQs;
    private Pickable[] slots;
    public MyId[] myIdScripts;
    /// <summary>
    /// Totals from the last Check, shown by CraftButton.
    /// </summary>
    public int q1total = 0, q2total = 0;
    public int q1lowest = 999;
    public int q2lowest = 999;
    /// <summary>
    /// Slots picked by the smallest-first search in Craft; they keep their last value between
    /// passes.
    /// </summary>
    private Pickable slot1Lowest, slot2Lowest;
    private int q1need, q2need;
    public bool haveSpace = false;
    public bool bttnAct = false;
    private Toggle tempToggle;
    private bool done = false;

    void Start()
    {
        // ToArray copies the list into an array, so slots added to playerSlots later are not seen
        // here.
        slots = SaveLoadManager.Instance.playerSlots.ToArray();
    }

    public void Check(Toggle toggle)
    {
        if (toggle != null)
        {
            // A toggle switched off clears bttnAct and keeps the old totals; a null toggle always
            // runs the full check.
            if (toggle.isOn == false)
            {
                bttnAct = false;
                return;
            }
        }

        q1total = 0; q2total = 0;
        haveSpace = false; bttnAct = false;
        tempToggle = toggle;

        foreach (Pickable slot in slots)
        {
            if (slot.propID[0] == neededIds[0])
                q1total += slot.quantity[0];
            if (neededIds.Length > 1)
            {
                if (slot.propID[0] == neededIds[1])
                    q2total += slot.quantity[0];
                // A slot counts as space if it is a stack of the result that can take resultQ more
                // (maxStack above 1, e.g. 3 + 2 <= 5), an ingredient stack smaller than its need
                // (crafting will empty it), or empty (id 0).
                if (slot.propID[0] == resultId && resultMS > 1 && slot.quantity[0] + resultQ <= resultMS || slot.propID[0] == neededIds[0] && slot.quantity[0] < neededQs[0] || slot.propID[0] == neededIds[1] && 
                    slot.quantity[0] < neededQs[1] || slot.propID[0] == 0)
                    haveSpace = true;

            }
            else    // Single crafting drum stick
            {
                if (slot.propID[0] == resultId && resultMS > 1 && slot.quantity[0] + resultQ <= resultMS || slot.propID[0] == neededIds[0] && slot.quantity[0] < neededQs[0] || slot.propID[0] == 0)
                    haveSpace = true;
            }
        }


        if (neededIds.Length > 1)
        {
            // Returning early keeps bttnAct false from the reset above, so missing ingredients
            // disable crafting even when space exists.
            if (q2total < neededQs[1] || q1total < neededQs[0] || q2total < neededQs[1] && q1total < neededQs[0]) return;
        }
        else
        {
            if (q1total < neededQs[0]) return;
        }

        if (!haveSpace)
            bttnAct = false;
        else
            bttnAct = true;
    }

    public void Craft()
    {
        done = false;
        if (neededIds.Length == 1)
        {
            q1need = neededQs[0];
            // Each pass takes the smallest matching stack: needing 4 from stacks of 3 and 5
            // empties the 3 first (need 1), then leaves the 5 at 4. A stack equal to the need is
            // emptied, since only a larger one is reduced.
            while (q1need > 0)
            {
                q1lowest = 999;
                foreach (Pickable slot in slots)
                    if (slot.propID[0] == neededIds[0] && slot.quantity[0] < q1lowest)
                    {
                        q1lowest = slot.quantity[0];
                        slot1Lowest = slot;
                    }
                if (slot1Lowest.quantity[0] > q1need)
                {
                    slot1Lowest.quantity[0] -= q1need;
                    q1need = 0;
                }
                else
                {
                    q1need -= slot1Lowest.quantity[0];
                    slot1Lowest.propID[0] = 0;
                    slot1Lowest.quantity[0] = 0;
                    slot1Lowest.maxStack[0] = 0;
                }
            }
        }
        else
        {
            q1need = neededQs[0];
            q2need = neededQs[1];
            while (q1need > 0) // First resourse crafting
            {
                q1lowest = 999;
                foreach (Pickable slot in slots)
                    if (slot.propID[0] == neededIds[0] && slot.quantity[0] < q1lowest)
                    {
                        q1lowest = slot.quantity[0];
                        slot1Lowest = slot;
                    }
                if (slot1Lowest.quantity[0] > q1need)
                {
                    slot1Lowest.quantity[0] -= q1need;
                    q1need = 0;
                }
                else if (slot1Lowest.propID[0] == 13) // is an Axe
                {
                    // Instead of being consumed, item 13 loses 5 condition and satisfies the whole
                    // need, and is cleared only when condition reaches 0; this applies only to the
                    // first ingredient of two-ingredient recipes.
                    slot1Lowest.propCond[0] -= 5;
                    if (slot1Lowest.propCond[0] <= 0)
                    {
                        slot1Lowest.propID[0] = 0;
                        slot1Lowest.propCond[0] = 0;
                        slot1Lowest.quantity[0] = 0;
                        slot1Lowest.maxStack[0] = 0;
                    }
                    q1need = 0;
                }
                else
                {
                    q1need -= slot1Lowest.quantity[0];
                    slot1Lowest.propID[0] = 0;
                    slot1Lowest.quantity[0] = 0;
                    slot1Lowest.maxStack[0] = 0;
                }
            }
            // Same smallest-first loop for the second ingredient, without the item-13 exception.
            while (q2need > 0) // Second resourse crafting
            {
                q2lowest = 999;
                foreach (Pickable slot in slots)
                    if (slot.propID[0] == neededIds[1] && slot.quantity[0] < q2lowest)
                    {
                        q2lowest = slot.quantity[0];
                        slot2Lowest = slot;
                    }
                if (slot2Lowest.quantity[0] > q2need)
                {
                    slot2Lowest.quantity[0] -= q2need;
                    q2need = 0;
                }
                else
                {
                    q2need -= slot2Lowest.quantity[0];
                    slot2Lowest.propID[0] = 0;
                    slot2Lowest.quantity[0] = 0;
                    slot2Lowest.maxStack[0] = 0;
                }
            }

        }


        // The result first joins the first stack of the same id that stays within resultMS;
        // results with resultMS of 1 or less always go to the first empty slot. If neither exists,
        // nothing is added.
        foreach (Pickable slot in slots)   // Add the result 1st step
            if (slot.propID[0] == resultId && resultMS > 1 && slot.quantity[0] + resultQ <= resultMS)
            {
                slot.propID[0] = resultId;
                slot.quantity[0] += resultQ;
                slot.maxStack[0] = resultMS;
                slot.propCond[0] = resultC;
                done = true;
                break;
            }

        if (!done)
        {
            foreach (Pickable slot in slots)    // Add the result 2nd step
            {
                if (slot.propID[0] == 0)
                {
                    slot.propID[0] = resultId;
                    slot.quantity[0] += resultQ;
                    slot.maxStack[0] = resultMS;
                    slot.propCond[0] = resultC;
                    break;
                }
            }
        }


        bttnAct = false;
        haveSpace = false;
        // Clears the working state and re-runs Check with the last toggle, so counts and the
        // button reflect the spent ingredients.
        q1total = 0; q2total = 0; q1lowest = 99999; q2lowest = 99999; q1need = 0; q2need = 0;
        Check(tempToggle);

        // Raises CharacterStats' static playCraft flag and reports an analytics event for the ids
        // listed below; other results report nothing.
        CharacterStats.playCraft = true;
        switch (resultId)
        {
            case 9:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Hook", string.Empty }});
                break;
            case 10:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Rope", string.Empty }});
                break;
            case 11:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Hook with Rope", string.Empty }});
                break;
            case 12:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Hammer", string.Empty }});
                break;
            case 13:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Axe", string.Empty }});
                break;
            case 7:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Bucket", string.Empty }});
                break;
            case 30:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Cup", string.Empty }});
                break;
            case 37:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Coconut", string.Empty }});
                break;
            case 19:
                AppMetrica.Instance.ReportEvent ("Crafts", new Dictionary<string, object>{{ "Spear", string.Empty }});
                break;
            case 34:
                AppMetrica.Instance.ReportEvent ("Fishing", new Dictionary<string, object>{{ "Fishing Rod Crafted", string.Empty }});
                break;
        }
    }

    public void AddFish()
    {
        done = false;

        // A fish stacks onto the first slot of resultId holding fewer than 10 and gains resultQ;
        // otherwise it takes the first empty slot with quantity 1. Each MyId script is refreshed
        // after a change; with no room, nothing happens.
        foreach (Pickable slot in slots)   // Add the result 1st step
            if (slot.propID[0] == resultId && slot.quantity[0] < 10)
            {
                slot.quantity[0] += resultQ;
                done = true;
                foreach (MyId script in myIdScripts)
                    script.SetID_in_that_cell();
                break;
            }

        if (!done)
        {
            foreach (Pickable slot in slots)    // Add the result 2nd step
            {
                if (slot.propID[0] == 0)
                {
                    slot.propID[0] = resultId;
                    slot.quantity[0] = 1;
                    slot.maxStack[0] = resultMS;
                    slot.propCond[0] = resultC;
                    foreach (MyId script in myIdScripts)
                        script.SetID_in_that_cell();

                    break;
                }
            }
        }
    }

    public Pickable FindLowest(int idx)
    {
        // Returns the matching slot with the smallest quantity for neededIds[idx], keeping the
        // first on ties, or null when none matches.
        Pickable resultSlot = null;
        int lowest = 99999;

        foreach (Pickable slot in slots)
            if (slot.propID[0] == neededIds[idx] && slot.quantity[0] < lowest)
            {
                lowest = slot.quantity[0];
                resultSlot = slot;
            }

        return resultSlot;
    }



}

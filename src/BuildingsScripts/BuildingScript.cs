/*
 * Decides whether a craft can run and performs it against the player's inventory slots, which
 * Start reads from SaveLoadManager before Check or Craft are used. Check sums the one or two
 * required ids across all slots and enables bttnAct only when every amount is met and haveSpace is
 * set. Craft removes the amounts, smallest stack first, then clears its state and reruns Check
 * with the toggle kept from the last Check.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingScript : MonoBehaviour
{
    /// <summary>
    /// neededIds and neededQs are parallel: entry k is an item id and the amount of it required,
    /// and only the first two entries are read.
    /// </summary>
    public int[] neededIds; public int[] neededQs; Pickable[] slots; public int q1total, q2total; Pickable slot1Lowest, slot2Lowest;
    private int q1need, q2need; public int q1lowest = 999, q2lowest = 999;
    public bool haveSpace, bttnAct; Toggle tempToggle;
    private bool done;

    // Start is called before the first frame update
    void Start()
    {
        slots = SaveLoadManager.Instance.playerSlots.ToArray();
    }

    public void Check(Toggle toggle)
    {
        // A toggle switched off disables the button without counting; a null toggle skips this
        // test and counts.
        if (toggle && !toggle.isOn) { bttnAct = false; return; }
        // bttnAct starts false, so each early return below leaves the button disabled; tempToggle
        // is kept for Craft's recheck.
        q1total = 0; q2total = 0; tempToggle = toggle; bttnAct = false;
        foreach (var i in slots)
        {
            if (i.propID[0] == neededIds[0]) q1total += i.quantity[0];

            if (neededIds.Length > 1)
            {
                if (i.propID[0] == neededIds[1]) q2total += i.quantity[0];
                
                // haveSpace turns true when a slot holds a required id below that id's required
                // amount, or is empty (id 0); Check never clears it, only Craft does.
                if ((i.propID[0] == neededIds[0] && i.quantity[0] < neededQs[0]) ||
                    (i.propID[0] == neededIds[1] && i.quantity[0] < neededQs[1]) ||
                    i.propID[0] == 0) haveSpace = true;
            }
            else
            {
                if ((i.propID[0] == neededIds[0] && i.quantity[0] < neededQs[0]) || i.propID[0] == 0)
                    haveSpace = true;
            }
        }

        if (neededIds.Length > 1)
        {
            if (q2total < neededQs[1] || q1total < neededQs[0]
                || q2total < neededQs[1] && q1total < neededQs[0])
                return;
        }
        else
        {
            if (q1total < neededQs[0])
                return;
        }

        if (!haveSpace) bttnAct = false; else bttnAct = true;
    }

    public void Craft()
    {
        done = false;
        if (neededIds.Length == 1)
        {
            q1need = neededQs[0];
            // Each pass takes the smallest stack of the id: a stack larger than what is still
            // needed is reduced, otherwise the slot is emptied and its quantity subtracted.
            // Example: need 5 with stacks 3 and 4 empties the 3, leaving need 2, then cuts the 4
            // down to 2.
            while (q1need > 0)
            {
                q1lowest = 999;
                foreach (var i in slots)
                {
                    if (i.propID[0] == neededIds[0] && i.quantity[0] < q1lowest)
                    {
                        q1lowest = i.quantity[0];
                        slot1Lowest = i;
                    }
                }

                if (slot1Lowest.quantity[0] > q1need)
                {
                    slot1Lowest.quantity[0] -= q1need;
                    q1need = 0;
                }
                else
                {
                    q1need -= slot1Lowest.quantity[0];
                    // Zeroing the id keeps the emptied slot out of later searches and lets Check
                    // count it as free space.
                    slot1Lowest.propID[0] = 0;
                    slot1Lowest.quantity[0] = 0;
                    slot1Lowest.maxStack[0] = 0;
                }
            }
        }
        else
        {
            q1need = neededQs[0]; q2need = neededQs[1];
            while (q1need > 0)
            {
                q1lowest = 999;
                foreach (var i in slots)
                {
                    if (i.propID[0] == neededIds[0] && i.quantity[0] < q1lowest)
                    {
                        q1lowest = i.quantity[0];
                        slot1Lowest = i;
                    }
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

            // Same removal for the second id, run after the first is fully taken.
            while (q2need > 0)
            {
                q2lowest = 999;
                foreach (var i in slots)
                {
                    if (i.propID[0] == neededIds[1] && i.quantity[0] < q2lowest)
                    {
                        q2lowest = i.quantity[0];
                        slot2Lowest = i;
                    }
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

        // Clearing haveSpace lets the following Check work it out again from the reduced stock.
        bttnAct = false; haveSpace = false;
        q1total = 0; q2total = 0; q1lowest = 999; q2lowest = 999; q1need = 0; q2need = 0;
        Check(tempToggle);
    }

    /// <summary>
    /// Returns the smallest stack holding neededIds[idx], the first found on ties, or null when no
    /// slot holds that id.
    /// </summary>
    public Pickable FindLowest(int idx)
    {
        Pickable pickable = null;
        int lowest = 999;
        foreach (var i in slots)
        {
            if (i.propID[0] == neededIds[idx] && i.quantity[0] < lowest)
            {
                lowest = i.quantity[0];
                pickable = i;
            }
        }
        return pickable;
    }
}

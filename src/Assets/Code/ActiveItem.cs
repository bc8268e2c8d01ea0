/*
 * Shows the held item for the selected inventory slot: it switches which item model is active,
 * sets the Hook and Spear animator flags, shows the matching action buttons, and wears items down
 * until they are removed. MyId.SetID_in_that_cell calls SetActiveSlot whenever a toggled-on cell
 * refreshes, and several methods here call back into that cell through itemHolder. Such a refresh
 * reaches SetActiveSlot again, but a switch only happens when the slot or its item ID changed. All
 * reads and writes use index 0 of the slot's arrays.
 */
using PROJECT.Scripts;
using UnityEngine;

public partial class ActiveItem : MonoBehaviour
{
    public Interactions interactions;
    public Pickable theirSlot;

    public MyId itemHolder;
    private Pickable lastSlot;
    private int lastId;
    private int lastCond;
    private bool doOnce;
    public GUI_manager guiManager;
    public Animator anim;
    public GameObject[] items;
    public GameObject[] actionButtons;

    /// <summary>
    /// Switches only on a change. Refreshing the same slot with the same item, as after DamageItem,
    /// leaves the model alone, while picking another slot or swapping the item in this one (ID 11
    /// replaced by 12) calls SwitchItem. The last-seen values are stored after the check, so the
    /// comparison uses the previous call's state.
    /// </summary>
    public void SetActiveSlot(Pickable slot, MyId script)
    {
        theirSlot = slot;
        itemHolder = script;
        if (theirSlot != lastSlot || lastId != theirSlot.propID[0])
        {
            SwitchItem();
        }
        lastSlot = theirSlot;
        lastId = theirSlot.propID[0];
        lastCond = theirSlot.propCond[0];
    }

    /// <summary>
    /// Returns early until SwitchItem has set doOnce. Every model is hidden first, then at most one
    /// is shown by ID with its animator flags; IDs without a case, including 0, leave all models
    /// hidden and the flags untouched.
    /// </summary>
    public void EnableItem()
    {
        if (!doOnce) return;

        if (theirSlot.propID[0] == 0)
        {
            foreach (var it in items)
            {
                if (it.activeSelf)
                    it.SetActive(false);
            }
        }

        foreach (var it in items)
        {
            if (it.activeSelf)
                it.SetActive(false);
        }

        switch (theirSlot.propID[0])
        {
            case 11:
                if (!items[0].activeSelf)
                {
                    items[0].SetActive(true);
                    anim.SetBool("Hook", true);
                    anim.SetBool("Spear", false);
                }

                break;
            case 12:
                if (!items[1].activeSelf)
                {
                    items[1].SetActive(true);
                    anim.SetBool("Hook", true);
                    anim.SetBool("Spear", false);
                }

                break;
            case 13:
                if (!items[2].activeSelf)
                {
                    items[2].SetActive(true);
                    anim.SetBool("Hook", true);
                    anim.SetBool("Spear", false);
                }

                break;
            case 19:
                if (!items[3].activeSelf)
                {
                    items[3].SetActive(true);
                    anim.SetBool("Spear", true);
                    anim.SetBool("Hook", false);
                }

                break;
            case 34:
                if (!items[4].activeSelf)
                {
                    items[4].SetActive(true);
                    anim.SetBool("Hook", true);
                    anim.SetBool("Spear", false);
                }

                break;
        }
    }

    /// <summary>
    /// When Hook or Spear is already set, this only clears that flag, hides the action buttons and,
    /// for Hook, leaves build mode; a model is shown here only when neither flag is set.
    /// </summary>
    public void SwitchItem()
    {
        doOnce = true;
        if (anim.GetBool("Hook"))
        {
            foreach (var it in actionButtons)
                it.SetActive(false);
            if (interactions.buildMode) interactions.BuildOff();
            anim.SetBool("Hook", false);
        }
        else if (anim.GetBool("Spear"))
        {
            foreach (var it in actionButtons)
                it.SetActive(false);
            anim.SetBool("Spear", false);
        }
        else
            EnableItem();
    }

    public void DisableItem()
    {
        if (theirSlot.propID[0] == 0) return;
        foreach (var it in items)
        {
            anim.SetBool("Hook", false);
            anim.SetBool("Spear", false);
            it.SetActive(false);
        }

        itemHolder.SetID_in_that_cell();
    }

    public void DestroyItem()
    {
        if (interactions.buildMode)
            interactions.BuildOff();

        foreach (var it in items)
        {
            anim.SetBool("Hook", false);
            anim.SetBool("Spear", false);
            it.SetActive(false);
        }

        itemHolder.SetID_in_that_cell();
        SetButtons();
    }

    /// <summary>
    /// A condition below 1 empties the slot by zeroing its ID, quantity, stack size and condition.
    /// DestroyItem then hides the models and refreshes the cell, and SetButtons sees ID 0, so every
    /// action button stays hidden.
    /// </summary>
    public void CheckCondition()
    {
        if (theirSlot.propCond[0] < 1)
        {
            if (theirSlot.propID[0] == 34 || theirSlot.propID[0] == 11)
                guiManager.GUI_BotPanel(true);
            theirSlot.propID[0] = 0;
            theirSlot.quantity[0] = 0;
            theirSlot.maxStack[0] = 0;
            theirSlot.propCond[0] = 0;
            DestroyItem();
        }
    }

    public void SetButtons()
    {
        foreach (var it in actionButtons)
        {
            if (it)
                it.SetActive(false);
        }

        switch (theirSlot.propID[0])
        {
            case 11:
                actionButtons[1].SetActive(true);
                break;
            case 12:
                actionButtons[2].SetActive(true);
                break;
            case 19:
                actionButtons[7].SetActive(true);
                break;
        }
    }

    public void ActionTakeStart()
    {
        actionButtons[0].SetActive(true);
    }

    public void ActionTakeEnd()
    {
        actionButtons[0].SetActive(false);
    }

    /// <summary>
    /// For ID 11 with condition 3, the condition drops to 1 and the item stays; the next call takes
    /// it to -1, so CheckCondition empties the slot. IDs without a case lose nothing but still
    /// refresh the cell.
    /// </summary>
    public void DamageItem()
    {
        switch (theirSlot.propID[0])
        {
            case 8:
                theirSlot.propCond[0] -= 3;
                break;
            case 11:
                theirSlot.propCond[0] -= 2;
                break;
            case 12:
                theirSlot.propCond[0] -= 6;
                break;
            case 13:
                theirSlot.propCond[0] -= 6;
                break;
            case 19:
                theirSlot.propCond[0] -= 4;
                break;
            case 34:
                theirSlot.propCond[0] -= 6;
                break;
        }

        CheckCondition();
        itemHolder.SetID_in_that_cell();
    }
}

/*
 * Draws one inventory cell from index 0 of its Pickable: an icon, a stack counter and, for slot
 * cells, a condition bar coloured by wear. A refresh also forwards the slot to ActiveItem when
 * this cell's toggle is on, and to a mirrored cell when inventory is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class MyId : MonoBehaviour
{
    public int id = -1;
    public Gradient health_bar_colors;

    public bool isSlot;
    public Pickable slot;

    Sprite sprite;
    Text my_counter_text;
    bool toggle_value;
    public Toggle my_toggle;
    ToggleGroup my_group;
    public ItemInfo_Manager Item_info_manager;

    public Image health;
    public GameObject my_item;
    public GameObject my_counter;
    public ActiveItem activeSlot;
    public bool inventory;

    public MyId gameMyIdScrpt;

    void Start()
    {
        SetID_in_that_cell();
    }

    public bool IsOn()
    {
        // isOn - zwraca wartość toggle, czy jest aktywny czy nie
        my_toggle = gameObject.GetComponent<Toggle>();
        my_group = my_toggle.group;
        my_counter_text = my_counter.GetComponent<Text>();
        toggle_value = my_toggle.isOn;
        return toggle_value;
    }


    /// <summary>
    /// Needs my_group, which IsOn or SetID_in_that_cell fills; returns null when no toggle in the
    /// group is on.
    /// </summary>
    public Toggle LastToggleInGroup()
    {
        var actives = my_group.ActiveToggles().ToList();
        Toggle lastAmongAllActiveToggle = null;
        if (actives.Count > 0)
            lastAmongAllActiveToggle = actives.Last();

        return lastAmongAllActiveToggle;
    }

    public void SetID_in_that_cell()
    {
        id = slot.propID [0];

        if (id == 0) my_item.GetComponent<Image>().enabled = false;
        else my_item.GetComponent<Image>().enabled = true;

        my_toggle = gameObject.GetComponent<Toggle>();
        my_group = my_toggle.group;
        my_counter_text = my_counter.GetComponent<Text>();

        int quantity = slot.quantity[0];
        // The counter is shown only for stacks above one, so a single item or an empty cell shows
        // no number.
        if (quantity > 1)
        {
            my_counter.SetActive(true);
            my_counter_text.text = System.Convert.ToString(quantity);
        }
        else
            my_counter.SetActive(false);

        sprite = Item_info_manager.FindSprite_ByID(id);
        my_item.GetComponent<Image>().sprite = sprite;

        if (isSlot)
        {
            // Condition is read as a percentage, so 50 gives a fill of 0.5. The colour checks run
            // in order and later ones override: 0.5 ends amber, while 0.32 passes both lower
            // checks and ends red.
            health.fillAmount = ((float) slot.propCond[0]) / 100;
            if (my_toggle.isOn && activeSlot)
                activeSlot.SetActiveSlot(slot, this);
            if (inventory)
                gameMyIdScrpt.SetID_in_that_cell();

            if (health.fillAmount > 0.65)
                health.color = new Vector4(0f, 1.0f, 0f, 0.55f);
            if (health.fillAmount <= 0.65f)
                health.color = new Vector4(1f, 0.75f, 0f, 0.85f);
            if (health.fillAmount <= 0.32f)
                health.color = new Vector4(0.72f, 0f, 0f, 0.75f);
        }
    }
}

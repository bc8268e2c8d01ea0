/*
 * Shows and hides item info panels in three sections, inventory, crafting and building, in
 * response to toggles that carry a MyId. Each section's handler remembers the last toggle that was
 * switched on. Switching a toggle on fires Show on the panel with the matching my_id, unless that
 * id was already chosen. Switching one off fires Hide, unless the group's last toggle has the same
 * nonzero id. Panels are found by a linear search bounded by counts that Update caches every
 * frame. Update also refreshes the entries' inspector names, in the editor too, whenever a list
 * length changes or reimportElementNames is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



[ExecuteInEditMode]

public class ItemInfo_Manager : MonoBehaviour
{
    /// <summary>
    /// Inspector switch that forces one rename pass on the next Update. ReNameElements resets it.
    /// </summary>
    public bool reimportElementNames = false;
    /// <summary>
    /// When true, the toggle handlers and the Show/Hide helpers log every decision step.
    /// </summary>
    bool debug = false;

    [Space(20)]
    [Header("Листы аниматоров панэлек панэлек и их айдишники для поиска")]
    public List<ItemInfoPanel> inventory_items;
    /// <summary>
    /// Cached list length that bounds FindGo_ByID_InInventory and ReNameElements. The past_ count
    /// is the length at the last rename pass. past_ChosenInventoryToggle is the last toggle
    /// switched on in this section, or null after a hide that leaves no choice.
    /// </summary>
    int inventory_items_count;
    int past_inventory_items_count;
    MyId past_ChosenInventoryToggle;

    [Space(20)]
    public List<ItemInfoPanel> crafting_items;
    /// <summary>
    /// Same roles as the inventory fields, for the crafting section.
    /// </summary>
    int crafting_items_count;
    int past_crafting_items_count;
    MyId past_ChosenCraftingToggle;

    [Space(20)]
    public List<ItemInfoPanel> building_items;
    /// <summary>
    /// Same roles as the inventory fields, for the building section.
    /// </summary>
    int building_items_count;
    int past_building_items_count;
    MyId past_ChosenBuildingToggle;

    [Space(20)]
    public Sprite[] Sprites_by_id;
    int Sprites_by_id_count;
    int past_Sprites_by_id_count;

    /// <summary>
    /// Links an id, compared against MyId.id, to the Animator that receives the Show and Hide
    /// triggers. name is only an inspector label that ReNameElements rewrites.
    /// </summary>
    [System.Serializable]
    public class ItemInfoPanel
    {
        [HideInInspector]
        public string name;
#pragma warning disable 0649
        /// <summary>
        /// Warning 0649 (field never assigned) is silenced because my_id is set only through
        /// serialization.
        /// </summary>
        public int my_id;
#pragma warning restore 0649
        public Animator InfoPanel_anim;
    }

    [System.Serializable]
    public class Sprites_and_id
    {
        [HideInInspector]
        public string name;
        public int id;
        public Sprite sprite;
    }


    void Update()
    {
        // Runs every frame, so the cached counts are current before any toggle handler searches
        // the lists. Before the first Update the counts are 0, so searches find nothing and no
        // trigger fires.
        Test_CountOfListsChanged();
    }
    public void Inventory_ItemToggle(MyId my_id_script)
    {
        if (debug) Debug.Log("[Проверка] проверить значение тоггла");
        // Toggle switched on: Show fires only if no toggle is stored or the stored one has a
        // different id. If the ids are equal, only the stored reference is replaced, so a second
        // toggle with the same id does not fire Show again.
        if (my_id_script.IsOn())
        {
            if (debug) Debug.Log("[Ответ] ВКЛЮЧЕН");
            if (debug) Debug.Log("[Проверка] проверка на нулёвость");
            if (past_ChosenInventoryToggle == null)
            {
                if (debug) Debug.Log("[Ответ] ПУСТО.");
                ShowInventoryPanel(my_id_script);
                past_ChosenInventoryToggle = my_id_script;
            }
            else
            {
                if (debug) Debug.Log("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) Debug.Log("[Проверка] сравниваю ID");
                if (past_ChosenInventoryToggle.id == my_id_script.id)
                {
                    if (debug) Debug.Log("[Ответ] РАВНЫ");
                    past_ChosenInventoryToggle = my_id_script;
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ.");
                    ShowInventoryPanel(my_id_script);
                    past_ChosenInventoryToggle = my_id_script;
                }
            }
        }
        else
        {
            if (debug) Debug.Log("[Ответ] ВЫКЛЮЧЕН");
            // Toggle switched off: the result depends on the toggle returned by
            // MyId.LastToggleInGroup. If it has this toggle's id, nothing happens. If it has a
            // different nonzero id, this panel is hidden but the stored choice is kept. If its id
            // is 0, or no toggle is returned, the panel is hidden and the stored choice is
            // cleared, so the next toggle switched on always fires Show.
            Toggle last_toggle = my_id_script.LastToggleInGroup();

            if (last_toggle != null)
            {//есть 

                if (debug) Debug.Log("[Проверка] не отрицателен ли id");
                if (last_toggle.GetComponent<MyId>().id != 0)
                {//не отрицателен
                    if (debug) Debug.Log("[Ответ] НЕ, ВСЁ НОРМ");
                    if (debug) Debug.Log("[Проверка] сравниваю  ID");
                    if (my_id_script.id == last_toggle.gameObject.GetComponent<MyId>().id)
                    {
                        if (debug) Debug.Log("[Ответ] РАВНЫ");
                        if (debug) Debug.Log("ниче не делаю");
                    }
                    else
                    {
                        if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ."); HideInventoryPanel(my_id_script);
                        //спрять который в панели выше
                    }
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideInventoryPanel(my_id_script);
                    past_ChosenInventoryToggle = null;
                }
            }
            else
            {
                HideInventoryPanel(my_id_script);
                past_ChosenInventoryToggle = null;
            }

        }
        if (debug) Debug.Log("##########################");
    }
    /// <summary>
    /// Same decision steps as Inventory_ItemToggle, applied to crafting_items and
    /// past_ChosenCraftingToggle.
    /// </summary>
    public void Crafting_ItemToggle(MyId my_id_script)
    {
        if (debug) Debug.Log("[Проверка] проверить значение тоггла");
        if (my_id_script.IsOn())
        {
            if (debug) Debug.Log("[Ответ] ВКЛЮЧЕН");
            if (debug) Debug.Log("[Проверка] проверка на нулёвость");
            if (past_ChosenCraftingToggle == null)
            {
                if (debug) Debug.Log("[Ответ] ПУСТО.");
                ShowCraftingPanel(my_id_script);
                past_ChosenCraftingToggle = my_id_script;
            }
            else
            {
                if (debug) Debug.Log("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) Debug.Log("[Проверка] сравниваю ID");
                if (past_ChosenCraftingToggle.id == my_id_script.id)
                {
                    if (debug) Debug.Log("[Ответ] РАВНЫ");
                    past_ChosenCraftingToggle = my_id_script;
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ.");
                    ShowCraftingPanel(my_id_script);
                    past_ChosenCraftingToggle = my_id_script;
                }
            }
        }
        else
        {
            if (debug) Debug.Log("[Ответ] ВЫКЛЮЧЕН");
            Toggle last_toggle = my_id_script.LastToggleInGroup();

            if (last_toggle != null)
            {//есть 

                if (debug) Debug.Log("[Проверка] не отрицателен ли id");
                if (last_toggle.GetComponent<MyId>().id != 0)
                {//не отрицателен
                    if (debug) Debug.Log("[Ответ] НЕ, ВСЁ НОРМ");
                    if (debug) Debug.Log("[Проверка] сравниваю  ID");
                    if (my_id_script.id == last_toggle.gameObject.GetComponent<MyId>().id)
                    {
                        if (debug) Debug.Log("[Ответ] РАВНЫ");
                        if (debug) Debug.Log("ниче не делаю");
                    }
                    else
                    {
                        if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ."); HideCraftingPanel(my_id_script);
                        //спрять который в панели выше
                    }
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideCraftingPanel(my_id_script);
                    past_ChosenCraftingToggle = null;
                }
            }
            else
            {
                HideCraftingPanel(my_id_script);
                past_ChosenCraftingToggle = null;
            }

        }
        if (debug) Debug.Log("##########################");
    }
    /// <summary>
    /// Same decision steps as Inventory_ItemToggle, applied to building_items and
    /// past_ChosenBuildingToggle.
    /// </summary>
    public void Building_ItemToggle(MyId my_id_script)
    {
        if (debug) Debug.Log("[Проверка] проверить значение тоггла");
        if (my_id_script.IsOn())
        {
            if (debug) Debug.Log("[Ответ] ВКЛЮЧЕН");
            if (debug) Debug.Log("[Проверка] проверка на нулёвость");
            if (past_ChosenBuildingToggle == null)
            {
                if (debug) Debug.Log("[Ответ] ПУСТО.");
                ShowBuildingsPanel(my_id_script);
                past_ChosenBuildingToggle = my_id_script;
            }
            else
            {
                if (debug) Debug.Log("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) Debug.Log("[Проверка] сравниваю ID");
                if (past_ChosenBuildingToggle.id == my_id_script.id)
                {
                    if (debug) Debug.Log("[Ответ] РАВНЫ");
                    past_ChosenBuildingToggle = my_id_script;
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ.");
                    ShowBuildingsPanel(my_id_script);
                    past_ChosenBuildingToggle = my_id_script;
                }
            }
        }
        else
        {
            if (debug) Debug.Log("[Ответ] ВЫКЛЮЧЕН");
            Toggle last_toggle = my_id_script.LastToggleInGroup();

            if (last_toggle != null)
            {//есть 

                if (debug) Debug.Log("[Проверка] не отрицателен ли id");
                if (last_toggle.GetComponent<MyId>().id != 0)
                {//не отрицателен
                    if (debug) Debug.Log("[Проверка] сравниваю  ID");
                    if (my_id_script.id == last_toggle.gameObject.GetComponent<MyId>().id)
                    {
                        if (debug) Debug.Log("[Ответ] РАВНЫ");
                        if (debug) Debug.Log("ниче не делаю");
                    }
                    else
                    {
                        if (debug) Debug.Log("[Ответ] РАЗЛИЧНЫ."); HideBuildingsPanel(my_id_script);
                    }
                }
                else
                {
                    if (debug) Debug.Log("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideBuildingsPanel(my_id_script);
                    past_ChosenBuildingToggle = null;
                }
            }
            else
            {
                HideBuildingsPanel(my_id_script);
                past_ChosenBuildingToggle = null;
            }

        }
        if (debug) Debug.Log("##########################");
    }

    /// <summary>
    /// An id with no matching entry, or an entry with no Animator, fires nothing, although the
    /// debug line still prints.
    /// </summary>
    void ShowInventoryPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InInventory(my_id_script.id);
        if (anim != null) anim.SetTrigger("Show");
        if (debug) print("Анимация (Show)");
    }
    void HideInventoryPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InInventory(my_id_script.id);
        if (anim != null) anim.SetTrigger("Hide");
        if (debug) print("Анимация (Hide)");
    }


    void ShowCraftingPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InCrafting(my_id_script.id);
        if (anim != null) anim.SetTrigger("Show");
        if (debug) print("Анимация (Show)");
    }
    void HideCraftingPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InCrafting(my_id_script.id);
        if (anim != null) anim.SetTrigger("Hide");
        if (debug) print("Анимация (Hide)");
    }


    void ShowBuildingsPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InBuildings(my_id_script.id);
        if (anim != null) anim.SetTrigger("Show");
        if (debug) print("Анимация (Show)");
    }
    void HideBuildingsPanel(MyId my_id_script)
    {
        Animator anim = FindGo_ByID_InBuildings(my_id_script.id);
        if (anim != null) anim.SetTrigger("Hide");
        if (debug) print("Анимация (Hide)");
    }


    /// <summary>
    /// Checks every entry up to the cached count without stopping early, so if two entries share an
    /// id the later one's Animator is returned. Returns null when no entry matches.
    /// </summary>
    Animator FindGo_ByID_InInventory(int id)
    {
        Animator _result = null;
        for (int i = 0; i < inventory_items_count; i++)
        {
            if (id == inventory_items[i].my_id)
                _result = inventory_items[i].InfoPanel_anim;
        }

        return _result;
    }
    
    Animator FindGo_ByID_InCrafting(int id)
    {
        Animator _result = null;
        for (int i = 0; i < crafting_items_count; i++)
        {
            if (id == crafting_items[i].my_id)
                _result = crafting_items[i].InfoPanel_anim;
        }

        return _result;
    }

    Animator FindGo_ByID_InBuildings(int id)
    {
        Animator _result = null;
        for (int i = 0; i < building_items_count; i++)
        {
            if (id == building_items[i].my_id)
                _result = building_items[i].InfoPanel_anim;
        }

        return _result;
    }

    /// <summary>
    /// The id is used directly as an array index, so it must lie between 0 and Sprites_by_id.Length
    /// - 1. Any other value throws IndexOutOfRangeException.
    /// </summary>
    public Sprite FindSprite_ByID(int id)
    {
        return Sprites_by_id[id];
    }

    /// <summary>
    /// Copies each panel's GameObject name into its entry so the inspector list shows readable
    /// labels. An entry whose name is null or whose Animator is unassigned gets a null name. Only
    /// entries up to the cached counts are visited.
    /// </summary>
    void ReNameElements()
    {
        for (int i = 0; i < inventory_items_count; i++)
            if (inventory_items[i].name != null && inventory_items[i].InfoPanel_anim != null)
            {
                inventory_items[i].name = inventory_items[i].InfoPanel_anim.gameObject.name;
            }
            else { inventory_items[i].name = null; }

        for (int i = 0; i < crafting_items_count; i++)
            if (crafting_items[i].name != null && crafting_items[i].InfoPanel_anim != null)
            {
                crafting_items[i].name = crafting_items[i].InfoPanel_anim.gameObject.name;
            }
            else { crafting_items[i].name = null; }

        for (int i = 0; i < building_items_count; i++)
            if (building_items[i].name != null && building_items[i].InfoPanel_anim != null)
            {
                building_items[i].name = building_items[i].InfoPanel_anim.gameObject.name;
            }
            else { building_items[i].name = null; }


        

        for (int i = 0; i < Sprites_by_id_count; i++)
            if (Sprites_by_id[i].name != null && Sprites_by_id[i] != null)
            {
                Sprites_by_id[i].name = Sprites_by_id[i].name;
            }
            else { Sprites_by_id[i].name = null; }

        // Resetting the switch here means that one tick of reimportElementNames in the inspector
        // gives exactly one pass.
        reimportElementNames = false;
    }






    /// <summary>
    /// Refreshes the cached counts every frame but renames only when a length differs from the last
    /// pass or the switch is set. For example, adding a fourth inventory entry makes 4 differ from
    /// 3, which triggers one rename, after which the past counts hold 4. ReNameElements runs before
    /// the past counts are stored and reads the fresh counts.
    /// </summary>
    void Test_CountOfListsChanged()
    {
        inventory_items_count = inventory_items.Count;
        crafting_items_count = crafting_items.Count;
        building_items_count = building_items.Count;
      

        if (inventory_items_count != past_inventory_items_count ||
            crafting_items_count != past_crafting_items_count ||
            building_items_count != past_building_items_count ||
            Sprites_by_id_count != past_Sprites_by_id_count ||
            reimportElementNames == true)//условия для переподвязывания имён
        {
            ReNameElements();
            past_inventory_items_count = inventory_items_count;
            past_crafting_items_count = crafting_items_count;
            past_building_items_count = building_items_count;
            past_Sprites_by_id_count = Sprites_by_id_count;
        }
    }
}

/*
 * Locks a recipe toggle until the player's level reaches minLevel. Awake caches the toggle and the
 * "Icon" and "TitleText" children, OnEnable looks up CharacterStats on the Player-tagged object,
 * and Sync then enables or dims the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftButtonLevelDependency : MonoBehaviour
{
    private Toggle toggle;
    private Image icon;
    private Text text;
    private static readonly Color enabledColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private static readonly Color disabledColor = new Color(0.0f, 0.0f, 0.0f, 0.50f);
    public int minLevel;
    private CharacterStats CharacterStats;


    void Awake()
    {
        toggle = this.GetComponent<Toggle>();
        icon = transform.Find("Icon").GetComponent<Image>();
        text = transform.Find("TitleText").GetComponent<Text>();
    }

    void Start()
    {
        Sync();
        text.text = "Lvl. " + minLevel;
    }

    void OnEnable()
    {
        // Awake runs before this, so the cached components exist when Sync uses them; Start syncs
        // again and writes the level label.
        CharacterStats = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterStats>();

        Sync();
    }

    private void Unlock()
    {
        toggle.interactable = true;
        icon.color = enabledColor;
        text.gameObject.SetActive(false);
    }

    private void Lock()
    {
        toggle.interactable = false;
        icon.color = disabledColor;
        text.gameObject.SetActive(true);
    }

    public void Sync()
    {
        if (CharacterStats.lvl >= minLevel)
            Unlock();
        else
            Lock();
    }


}

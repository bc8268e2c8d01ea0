/*
 * When enabled, turns on the toggle whose index Remember last stored as on, the first toggle by
 * default.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildMenuToggleEnabler : MonoBehaviour
{
    public Toggle[] toggles;
    int activToggleId;

    private void OnEnable()
    {
        toggles[activToggleId].isOn = true;
    }

    public void Remember()
    {
        int i = 0;
        foreach (var toggle in toggles)
        {
            if (toggle.isOn) activToggleId = i;
            i++;
        }
    }
}

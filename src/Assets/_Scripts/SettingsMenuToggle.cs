/*
 * Sets the assigned UI Toggle on or off through one public method.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenuToggle : MonoBehaviour
{
    public Toggle toggle;

    public void SetToggleValue(bool value)
    {
        toggle.isOn = value;
    }
}

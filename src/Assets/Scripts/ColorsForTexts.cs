/*
 * Holds an inspector-editable list of colors for text, each paired with a name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsForTexts : MonoBehaviour
{
    [System.Serializable]
    public class text_color
    {
        public string name;
        public Color TextColor;
    }

    public List<text_color> Colors_container;
}

/*
 * Shows a building's resource totals from a CheckFreeSpace on one or two labels, red while a total
 * is below its needed amount and green once it is met. It also shows one of two button objects
 * according to that script's bttnAct. OnEnable refreshes the totals once; after that Update only
 * reads fields that CheckFreeSpace recomputes itself.
 */
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;

public partial class BuildButton : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public CheckFreeSpace buildScript;
    public GameObject bttnAct;
    public GameObject bttnDea;

    private void OnEnable()
    {
        buildScript.Check();
    }

    void Update()
    {
        // The second label is used only when the recipe lists more than one resource id.
        if(buildScript.neededIds.Length > 1)
        {
            text1.text = string.Empty + buildScript.q1total;
            if (buildScript.q1total < buildScript.neededQs[0])
                text1.color = Color.red;
            else
                text1.color = Color.green;
            text2.text = string.Empty + buildScript.q2total;
            if (buildScript.q2total < buildScript.neededQs[1])
                text2.color = Color.red;
            else
                text2.color = Color.green;
        }
        else
        {
            text1.text = string.Empty + buildScript.q1total;
            if (buildScript.q1total < buildScript.neededQs[0])
                text1.color = Color.red;
            else
                text1.color = Color.green;
        }
        if (buildScript.bttnAct)
        {
            bttnAct.SetActive(true);
            bttnDea.SetActive(false);
        }
        else
        {
            bttnAct.SetActive(false);
            bttnDea.SetActive(true);
        }
    }
    /// <summary>
    /// Refreshes numbers and button state without recolouring the labels.
    /// </summary>
    public void Pressed()
    {
        if (buildScript.neededIds.Length > 1)
        {
            text1.text = string.Empty + buildScript.q1total;
            text2.text = string.Empty + buildScript.q2total;
        }
        else
        {
            text1.text = string.Empty + buildScript.q1total;
        }
        if (buildScript.bttnAct)
        {
            bttnAct.SetActive(true);
            bttnDea.SetActive(false);
        }
        else
        {
            bttnAct.SetActive(false);
            bttnDea.SetActive(true);
        }
    }
}

/*
 * Mirrors a recipe's state from a Crafting component onto its UI: the ingredient counts and which
 * craft button object is shown. It only reads craftScript and never calls Crafting.Check, so it
 * shows whatever was last computed. It refreshes when enabled and when Pressed is called.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CraftButton : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public Crafting craftScript;
    public GameObject bttnAct;
    public GameObject bttnDea;

    void OnEnable()
    {
        Check();
    }

    private void Check()
    {
        // Each count turns red while below its needed amount and green once met; the second count
        // is used only for two-ingredient recipes.
        if (craftScript.neededIds.Length > 1)
        {
            text1.text = string.Empty + craftScript.q1total;
            if (craftScript.q1total < craftScript.neededQs[0])
                text1.color = Color.red;
            else
                text1.color = Color.green;

            text2.text = string.Empty + craftScript.q2total;
            if (craftScript.q2total < craftScript.neededQs[1])
                text2.color = Color.red;
            else
                text2.color = Color.green;
        }
        else
        {
            text1.text = string.Empty + craftScript.q1total;
            if (craftScript.q1total < craftScript.neededQs[0])
                text1.color = Color.red;
            else
                text1.color = Color.green;
        }


        if (craftScript.bttnAct)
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

    public void Pressed()
    {
        Check();
    }

}

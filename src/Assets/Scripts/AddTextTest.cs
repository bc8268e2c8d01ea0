/*
 * Animates a number shown in a UI Text. Setting add or sub makes Update set a target 600 above or
 * below cash and start a coroutine that changes cash by 9 at a time, waits for the end of the
 * frame, updates the text and starts itself again. The first run clears the flag and fires the Add
 * or Subtract animator trigger. Passing the target snaps cash to it and fires Norm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AddTextTest : MonoBehaviour
{

    Text uiText;
    public bool add = false, sub = false;
    public int cash;
    public Animator anim;
    int targetCash;
    [HideInInspector]
    public float refvel;

    void Start()
    {
        uiText = GetComponent<Text>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (add)
        {
            targetCash = cash + 600;
            StartCoroutine(Add());
        }

        if (sub)
        {
            targetCash = cash - 600;
            StartCoroutine(Sub());
        }
    }

    IEnumerator Add()
    {
        // The 9-step does not divide 600 evenly, so the last step overshoots and the else branch
        // clamps it. From 0 toward 600, step 67 reaches 603, and cash is set to 600.
        cash += 9;
        if (cash < targetCash)
        {
            yield return new WaitForEndOfFrame();
            uiText.text = System.Convert.ToString(cash);
            StartCoroutine(Add());

            if (add == true)
            {
                anim.SetTrigger("Add");
                add = false;
            }
        }
        else
        {
            cash = targetCash;
            uiText.text = System.Convert.ToString(cash);
            anim.SetTrigger("Norm");
        }

        yield return null;
    }
    IEnumerator Sub()
    {
        cash -= 9;

        if (cash > targetCash)
        {
            yield return new WaitForEndOfFrame();
            uiText.text = System.Convert.ToString(cash);
            StartCoroutine(Sub());

            if (sub == true)
            {
                anim.SetTrigger("Subtract");
                sub = false;
            }
        }
        else
        {
            cash = targetCash;
            uiText.text = System.Convert.ToString(cash);
            anim.SetTrigger("Norm");
        }
    }

}

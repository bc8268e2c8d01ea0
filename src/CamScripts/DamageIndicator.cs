/*
 * Shows blood and vignette overlays while hurt. Hurtness enables them and starts a loop that sets
 * both alphas from current health every 0.1 s while active stays true. Safeness clears active,
 * fades both in 0.025 steps, then hides them and resets alpha to 0.1.
 */
using System.Collections;
using UnityEngine;

public partial class DamageIndicator : MonoBehaviour
{
    public CharacterStats statsScript; public CanvasGroup blood, vignete;
    public bool active;
    public GameObject bloodObj;
    public GameObject vigneteObj;

    public void Hurtness()
    {
        bloodObj.SetActive(true);
        vigneteObj.SetActive(true);
        active = true;
        StartCoroutine(Begin());
    }

    public void Safeness()
    {
        StartCoroutine(End());
    }

    IEnumerator Begin()
    {
        while (active)
        {
            // Example: currentHealth 0.6 gives alpha 0.5.
            blood.alpha = vignete.alpha = 1 - (statsScript.currentHealth - 0.1f);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator End()
    {
        active = false;

        while (blood.alpha > 0)
        {
            vignete.alpha = blood.alpha = Mathf.MoveTowards(blood.alpha, 0, 0.025f);

            yield return new WaitForSeconds(0.025f);
        }

        bloodObj.SetActive(false);
        vigneteObj.SetActive(false);

        blood.alpha = vignete.alpha = 0.1f;
    }
}

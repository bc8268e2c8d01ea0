/*
 * Exposes parameterless methods that relay to the active item slot, the interaction component, the
 * cork's fish objects and the first-person controller, or set animator bools and toggle a blocker
 * object.
 */
using UnityEngine;
using PROJECT.Scripts;

public partial class AnimatorScript : MonoBehaviour {

    public ActiveItem activeSlot;
    public Interactions interaction;
    public Shark shark;
    public Cork corkScript;
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpc;
    public bool canTake;
    public Animator anim;
    public GameObject blocker;

    public void EnableItem() => activeSlot.EnableItem();
    
    public void DisableItem() => activeSlot.DisableItem();
    
    /// <summary>
    /// Swaps the first fish object for the second; TakeFishEnd later hides the second.
    /// </summary>
    public void TakeFish()
    {
        corkScript.fish_1.SetActive(false);
        corkScript.fish_2.SetActive(true);
    }
    
    public void TakeFishEnd() => corkScript.fish_2.SetActive(false);
    
    public void TakeEnd()
    
    {
        // Ends a take or place: restores player control, clears canTake until CanTake sets it
        // again, resets both animator bools and re-enables the held item.
        fpc.enabled = true;
        canTake = false;
        anim.SetBool("Take",false);
        anim.SetBool("Place",false);
        activeSlot.EnableItem();
    }
    
    public void CanTake() => canTake = true;

    public void ActivateItem()
    {
        anim.SetBool("Idle",false);
        anim.SetBool("Hook",true);
    }

    public void SetButtons() => activeSlot.SetButtons();
    
    public void Attack() => interaction.Attack();

    public void Blocker() => blocker.SetActive(true);

    public void UnBlocker() => blocker.SetActive(false);
}

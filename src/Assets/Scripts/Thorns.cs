using UnityEngine;
//do damage to the player.
public class Thorns : MonoBehaviour
{
    public CharacterStats statsScript; // Reference to the character stats script


    // FMOD 
    [FMODUnity.EventRefAttribute]
    public string FMODEvent_ouch;
    FMOD.Studio.EventInstance FMODEventInstance_ouch;


    private void Awake()
    {
        // FMOD
        FMODEventInstance_ouch = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_ouch);
    }

    // Called when something enters the thorns trigger
    private void OnTriggerEnter(Collider other)
    {
        // Check if hit box is in contact with the player
        if (other.tag == "Player")
        {

            // Set a reference to the character stats script
            statsScript = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterStats>();

            // Remove health from the player
            statsScript.currentHealth -= 0.1f;
            // Each entry into the trigger removes 0.1 health once. Staying inside costs nothing
            // more, since only OnTriggerEnter is handled.
            PlayPlayerOuch();
        }
    }

    /// <summary>
    /// The sound plays at the thorns' position, not at the player's.
    /// </summary>
    public void PlayPlayerOuch() { FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_ouch, transform.position); }

}

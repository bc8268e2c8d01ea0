/*
 * Moves one placement phantom at a time to a build trigger's transform. Activate records the
 * chosen part index in lastIndex and shows that part's trigger. SetPhantomPos then places
 * phantoms[lastIndex] and turns on its overlap checker and collider. Deactivate hides the trigger
 * and the phantom, disables those components and puts the phantom back under the Phantoms object.
 * All three methods index by lastIndex, so Activate must run before the other two for the part to
 * match.
 */
using UnityEngine;




public partial class BuildTrigger : MonoBehaviour {

    public bool runInEditMode;

    public int lastIndex;
    public bool isActive;
    /// <summary>
    /// Start fills this array by name, so the slot order fixes which part index maps to which
    /// phantom. The length must stay 18 to hold indices 0 through 17.
    /// </summary>
    public GameObject[] phantoms = new GameObject[18];
    public GameObject[] triggers;

    // Use this for initialization
    void Start () {
        phantoms[0] = GameObject.Find("planksPhantom");
        phantoms[1] = GameObject.Find("wallPhantom");
        phantoms[2] = GameObject.Find("doorPhantom");
        phantoms[3] = GameObject.Find("stairsPhantom");
        phantoms[4] = GameObject.Find("ceil_1_Phantom");
        phantoms[5] = GameObject.Find("watermakerPhantom");
        phantoms[6] = GameObject.Find("fireplacePhantom");
        phantoms[7] = GameObject.Find("chestPhantom");
        phantoms[8] = GameObject.Find("windowPhantom");
        phantoms[9] = GameObject.Find("columnPhantom");
        phantoms[10] = GameObject.Find("columnPhantom");
        phantoms[11] = GameObject.Find("palmboxPhantom");
        phantoms[12] = GameObject.Find("spikesPhantom");
        phantoms[13] = GameObject.Find("wallTorchPhantom");
        phantoms[14] = GameObject.Find("floorTorchPhantom");
        phantoms[15] = GameObject.Find("netPhantom");
        phantoms[16] = GameObject.Find("bedPhantom");
        phantoms[17] = GameObject.Find("tablePhantom");
    }
	
    public void SetPhantomPos(Transform pos)
    {
        // включить счётчик пересечений объектов и коллайдер фаетома
        phantoms[lastIndex].GetComponent<CheckFreeSpace>().enabled = true;
        phantoms[lastIndex].GetComponent<BoxCollider>().enabled = true;

        // Parts 15 and 16 are parented to the trigger and follow it; the other cases copy a world
        // pose once without parenting.
        switch (lastIndex)
        {
            case 16: // cama
                phantoms[lastIndex].transform.parent = pos;
                phantoms[lastIndex].transform.localPosition = Vector3.zero;
                phantoms[lastIndex].transform.localEulerAngles = Vector3.zero;
                // The zero resets above clear any earlier local offset, so the bed ends one unit
                // back along the trigger's local z axis.
                phantoms[lastIndex].transform.localPosition = new Vector3(0, 0, -1);
                
                break;
            case 13:
                // Example: a trigger at (2, 0, 5) with yaw 0 puts the phantom at (2.025, 1.5, 5)
                // with yaw 90.
                phantoms[lastIndex].transform.position = new Vector3(pos.position.x + 0.025f, pos.position.y + 1.5f, pos.position.z);
                phantoms[lastIndex].transform.eulerAngles = new Vector3(pos.eulerAngles.x, pos.eulerAngles.y + 90, pos.eulerAngles.z);
                break;
            case 12:
                phantoms[lastIndex].transform.position = new Vector3(pos.position.x, pos.position.y + 0.11f, pos.position.z);
                phantoms[lastIndex].transform.rotation = pos.rotation;
                break;
            case 15:
                phantoms[lastIndex].transform.parent = pos;
                phantoms[lastIndex].transform.localPosition = new Vector3(1f, 0.05f, -1f);
                phantoms[lastIndex].transform.localEulerAngles = Vector3.zero;
                break;
            default:
                phantoms[lastIndex].transform.position = pos.position;
                phantoms[lastIndex].transform.rotation = pos.rotation;
                break;
        }

    }
	
    public void Activate(int partIndex)
    {
        isActive = true;
        triggers[partIndex].SetActive(true);
        lastIndex = partIndex;
    }

    public void Deactivate()
    {
        isActive = false;
        if (triggers[lastIndex].activeInHierarchy) triggers[lastIndex].SetActive(false);
        // Parented parts are moved back under Phantoms and zeroed even when inactive, so they stop
        // following the trigger.
        if(lastIndex == 15 || lastIndex == 16)
        {
            phantoms[lastIndex].transform.parent = GameObject.Find("Phantoms").transform;
            phantoms[lastIndex].transform.localPosition = Vector3.zero;
        }
        // The phantom is hidden by turning off the renderers listed in PhantomScript, not by
        // deactivating the object.
        if(phantoms[lastIndex].activeInHierarchy)
        {
            phantoms[lastIndex].transform.parent = GameObject.Find("Phantoms").transform;
            foreach (MeshRenderer mr in phantoms[lastIndex].GetComponent<PhantomScript>().renderers)
            {
                mr.enabled = false;
            }
            // жёстко выключить счётчик пересечений объектов и коллайдер фаетома
            phantoms[lastIndex].GetComponent<CheckFreeSpace>().enabled = false;
            phantoms[lastIndex].GetComponent<BoxCollider>().enabled = false;
        }
        
    }
}

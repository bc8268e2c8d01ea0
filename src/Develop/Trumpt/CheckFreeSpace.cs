/*
 * Decides whether a building ghost can be placed and removes its cost from the inventory. Trigger
 * contacts, shape probes picked by the object's name and flags, and the inventory test in Check
 * all feed one intersected flag. Update then tints the ghost's renderers red or green and sets the
 * player's canBuild. Check sums matching stacks from the player's slots into q1total and q2total,
 * which BuildButton displays, and Build removes the needed amounts, emptying the smallest stacks
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using PROJECT.Scripts;

public partial class CheckFreeSpace : MonoBehaviour
{
    public PhantomScript phantomScript;
    public bool intersected;
    /// <summary>
    /// Skips the tint step on the first Update after enabling.
    /// </summary>
    private bool check;
    /// <summary>
    /// Half extents of the bed's clearance box.
    /// </summary>
    public float obX = 0.5f, obY = 0.5f, obZ = 1.0f;
    private Interactions builder;
    public bool isCeil;
    public bool isPalmbox;
    public bool isFloor;
    public bool isBed;
    private Collider tempCol;

    /// <summary>
    /// neededIds and neededQs are paired by index; one or two entries are read.
    /// </summary>
    public int[] neededIds;
    public int[] neededQs;
    private Pickable[] _slots;
    /// <summary>
    /// Built on first access and kept for this component's lifetime.
    /// </summary>
    private Pickable[] slots
    {
        get
        {
            if(_slots == null)
            _slots = SaveLoadManager.Instance.playerSlots.ToArray();
            return _slots;
        }
    }
    public int q1total;
    public int q2total;
    private Pickable slot1Lowest;
    private Pickable slot2Lowest;
    private int q1need;
    private int q2need;
    /// <summary>
    /// Start value for the smallest-stack search in Build.
    /// </summary>
    public int q1lowest = 999;
    public int q2lowest = 999;
    /// <summary>
    /// Set by Check when some slot is empty or holds a matching stack below its needed amount.
    /// </summary>
    public bool haveSpace;

    public bool bttnAct;
    public GameObject buttonCantBuild;
    private Toggle tempToggle;
    private bool done;
    /// <summary>
    /// Whether the last Check found enough of every needed resource; while false every placement is
    /// blocked.
    /// </summary>
    private bool gotRes;

    // Start is called before the first frame update
    void Start()
    {
        builder = GameObject.FindGameObjectWithTag("Player").GetComponent<Interactions>();
    }
    private void OnEnable()
    {
        // A newly enabled ghost shows red until Update's check runs.
        foreach (MeshRenderer mr in phantomScript.renderers)
        {
            if (!mr.enabled)
                mr.enabled = true;
            mr.material.color = new Vector4(1, 0, 0, 0.39215f);
        }
        check = false;
        intersected = false;
    }
    private void OnDisable()
    {
        foreach (MeshRenderer mr in phantomScript.renderers)
        {
            if (mr.enabled)
                mr.enabled = false;
        }
        // Hiding the ghost also withdraws build permission.
        builder.canBuild = false;
    }
    private void OnTriggerEnter(Collider collision)
    {
        // Any contact other than water or raft blocks most ghosts; ceilings and palm boxes rely on
        // their probes.
        if (!isCeil && !isPalmbox && !collision.transform.CompareTag("Water") && !collision.transform.CompareTag("Raft"))
            intersected = true;
        // Thorns are allowed under walls but block nets.
        if (name == "wallPhantom" && collision.name == "thorns")
            intersected = false;
        if (name == "netPhantom" && collision.name == "thorns")
            intersected = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Planks are kept level at local height 0.
        if(name == "planksPhantom")
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (name == "wallPhantom" || name == "doorPhantom" || name == "windowPhantom")
        {
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
            // Box 0.2 wide, 2.5 tall and 2 long resting on the ghost's base; a collider named bed
            // blocks, otherwise the flag is reset to false each frame, overriding trigger
            // contacts.
            Collider[] cs = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z), new Vector3(0.1f, 1.25f, 1f), transform.rotation);
            int bedNear = 0;
            foreach (Collider col in cs)
                if (col.name == "bed")
                    bedNear++;
            if (bedNear > 0)
                intersected = true;
            else
                intersected = false;
        }
        // Refreshes gotRes each frame before the shape rules read it.
        Check();
        if (isFloor)
        {
            Collider[] cs = Physics.OverlapBox(transform.position, new Vector3(0.5f, 0.05f, 0.5f));
            // Thorns or web under a floor block it; with resources missing any contact does.
            foreach (Collider col in cs)
                if (col.name == "thorns" || col.name == "web" || !gotRes)
                    intersected = true;
        }
        if (isBed)
        {
            // A bed must touch exactly two floor or ceiling pieces and nothing outside the listed
            // helper names, e.g. one floor and a wall gives floor 1, other 1 and blocks.
            Collider[] cs = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 0.485f, transform.position.z), new Vector3(obX, obY, obZ), transform.rotation);
            int floor = 0, other = 0;
            foreach (Collider col in cs)
            {
                if (col)
                    if (col.name == "Floor(Clone)" || col.name == "Ceil(Clone)")
                    {
                        floor++;
                        continue;
                    }
                if (col)
                    if (col.name != "planks" && col.name != "SpikesBlocker" && col.name != "PropsSinker" && col.name != "CharBlocker" && col.name != "SharkSinker" && col.name != "Trigger" && col.name != "bedPhantom" && col.name != "Jumper")
                        other++;                
            }
            if (floor == 2 && other == 0 && gotRes)
                intersected = false;
            else
                intersected = true;
        }
        if (isPalmbox)
        {
            // The space 0.5 to 2.5 above the base may hold only colliders named palmboxPhantom.
            Collider[] cs = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z), new Vector3(0.5f, 1f, 0.5f));
            foreach (Collider col in cs)
                if (col.name != "palmboxPhantom" || !gotRes)
                    intersected = true;
        }
        if (isCeil)
        {
            Collider[] cs = Physics.OverlapBox(transform.position, new Vector3(1.01f, 0.05f, 1.01f));
            int column = 0, wall = 0, ceil = 0, door = 0, window = 0, forbidden = 0;
            foreach (Collider col in cs)
            {
                if (col.name == "Column(Clone)")
                    column++;
                if (col.name == "Wall(Clone)")
                    wall++;
                if (col.name == "Ceil(Clone)")
                    ceil++;
                if (col.name == "Door(Clone)")
                    door++;
                if (col.name == "Window(Clone)")
                    window++;
                if (col.name == "PalmBox(Clone)")
                    forbidden++;
            }
            // A ceiling needs no palm box and some support: a column, wall, door or window, or
            // more than two neighbouring ceilings.
            if (forbidden == 0 && (column > 0 || wall > 0 || door > 0 || window > 0 || ceil > 2) && gotRes)
                intersected = false;
            else
                intersected = true;
        }
        // Missing resources override every rule above.
        if (!gotRes)
            intersected = true;
        if (check)
        {
            foreach (MeshRenderer mr in phantomScript.renderers)
                if (!mr.enabled)
                    mr.enabled = true;
            // Blocked ghosts turn semi-transparent red and show the cannot-build prompt; green
            // hides it.
            if (intersected)
            {
                foreach (MeshRenderer mr in phantomScript.renderers)
                    mr.material.color = new Vector4(1, 0, 0, 0.39215f);
                builder.canBuild = false;
                buttonCantBuild.SetActive(true);
            }
            else
            {
                foreach (MeshRenderer mr in phantomScript.renderers)
                    mr.material.color = new Vector4(0, 1, 0, 0.39215f);
                builder.canBuild = true;
                buttonCantBuild.SetActive(false);
            }
        }
        else
            check = true;
    }
    /// <summary>
    /// Only the first entry of each slot's propID and quantity is read. Needing 4 of an id with
    /// stacks of 3 and 2 gives a total of 5, so gotRes and bttnAct become true.
    /// </summary>
    public void Check()
    {
        q1total = 0;
        q2total = 0;
        haveSpace = false;
        foreach (Pickable s in slots)
        {
            if (s.propID[0] == neededIds[0])
                q1total += s.quantity[0];
            if (neededIds.Length > 1)
            {
                if (s.propID[0] == neededIds[1])
                    q2total += s.quantity[0];
                if ((s.propID[0] == neededIds[0] && s.quantity[0] < neededQs[0]) ||
                    (s.propID[0] == neededIds[1] && s.quantity[0] < neededQs[1]) ||
                    s.propID[0] == 0)
                    haveSpace = true;
            }
            else
            {
                if ((s.propID[0] == neededIds[0] && s.quantity[0] < neededQs[0]) ||
                    s.propID[0] == 0)
                    haveSpace = true;
            }
        }
        if (neededIds.Length > 1)
        {
            // Either total being short is enough to fail.
            if(q2total < neededQs[1] || q1total < neededQs[0] || (q2total < neededQs[1] && q1total < neededQs[0]))
            {
                gotRes = false;
                bttnAct = false;
                return;
            }

        }
        else
        {
            if (q1total < neededQs[0])
            {
                gotRes = false;
                bttnAct = false;
                return;
            }
        }
        gotRes = true;
        bttnAct = true;
    }
    /// <summary>
    /// Each pass takes the smallest matching stack, reducing it if it exceeds what is still needed,
    /// else emptying it. Needing 4 from stacks 3 and 2: the 2 is emptied, need 2, then the 3 drops
    /// to 1. The loops end only once matching stacks cover the need, which Check tests.
    /// </summary>
    public void Build()
    {
        done = false;
        if (neededIds.Length == 1)
        {
            q1need = neededQs[0];
            while (q1need > 0)
            {
                q1lowest = 999;
                foreach (Pickable s in slots)
                    if (s.propID[0] == neededIds[0] && s.quantity[0] < q1lowest)
                    {
                        q1lowest = s.quantity[0];
                        slot1Lowest = s;
                    }
                if (slot1Lowest.quantity[0] > q1need)
                {
                    slot1Lowest.quantity[0] -= q1need;
                    q1need = 0;
                }
                else
                {
                    q1need -= slot1Lowest.quantity[0];
                    // Zero id, quantity and max stack mark the slot empty, which Check counts as
                    // free space.
                    slot1Lowest.propID[0] = 0;
                    slot1Lowest.quantity[0] = 0;
                    slot1Lowest.maxStack[0] = 0;
                }
            }
        }
        else
        {
            q1need = neededQs[0];
            q2need = neededQs[1];
            while (q1need > 0)
            {
                q1lowest = 999;
                foreach (Pickable s in slots)
                    if (s.propID[0] == neededIds[0] && s.quantity[0] < q1lowest)
                    {
                        q1lowest = s.quantity[0];
                        slot1Lowest = s;
                    }
                if (slot1Lowest.quantity[0] > q1need)
                {
                    slot1Lowest.quantity[0] -= q1need;
                    q1need = 0;
                }
                else
                {
                    q1need -= slot1Lowest.quantity[0];
                    slot1Lowest.propID[0] = 0;
                    slot1Lowest.quantity[0] = 0;
                    slot1Lowest.maxStack[0] = 0;
                }
            }
            while (q2need > 0)
            {
                q2lowest = 999;
                foreach (Pickable s in slots)
                    if (s.propID[0] == neededIds[1] && s.quantity[0] < q2lowest)
                    {
                        q2lowest = s.quantity[0];
                        slot2Lowest = s;
                    }
                if (slot2Lowest.quantity[0] > q2need)
                {
                    slot2Lowest.quantity[0] -= q2need;
                    q2need = 0;
                }
                else
                {
                    q2need -= slot2Lowest.quantity[0];
                    slot2Lowest.propID[0] = 0;
                    slot2Lowest.quantity[0] = 0;
                    slot2Lowest.maxStack[0] = 0;
                }
            }
        }
        q1lowest = 999;
        q2lowest = 999;
    }

    /// <summary>
    /// Any exit clears the flag for non-ceiling ghosts.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!isCeil)
            intersected = false;
    }
}

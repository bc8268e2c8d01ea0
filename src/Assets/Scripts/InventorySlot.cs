using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour {
	public int slotIndex;
	public Inventory inventory;

	public Text slotText;
	public Text slotQuantity;

	// Use this for initialization
	void Start () {
		// Overwrites any inspector value with the hierarchy position, read once at Start.
		slotIndex = transform.GetSiblingIndex ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}

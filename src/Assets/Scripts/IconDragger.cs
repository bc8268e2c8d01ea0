/*
 * Handles drag-and-drop for one inventory or chest cell. Dragging shows a floating copy of the
 * cell's item icon. Dropping moves, swaps, merges or deletes the item data held in index 0 of the
 * MyId slot arrays. Each drop then saves both the target's and the source's container, because a
 * drag may cross between a chest and the player slots.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;

public partial class IconDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public bool isChest;


	public SaveLoadManager slManager;
	public ChestCells chestManager;
	public GameObject iconDragger;
	public GameObject sourceSlot;
	public GameObject targetSlot;
	public GameObject currentHover;
	public Vector3 mousePos;

	private bool gotStuff = false;


	public void OnBeginDrag(PointerEventData eventData)
	{
		sourceSlot = currentHover = eventData.pointerCurrentRaycast.gameObject;

		// A drag only picks something up when it starts on a slot-tagged object and this cell
		// holds an item; id 0 means empty.
		if (currentHover.tag == "ChestSlot" || currentHover.tag == "Slot")
		{
			if (GetComponent<MyId> ().slot.propID [0] != 0) {
				sourceSlot.GetComponent<Toggle> ().isOn = false;
				iconDragger.GetComponent<Image> ().sprite = GetComponent<MyId> ().my_item.GetComponent<Image> ().sprite;
				iconDragger.SetActive (true);
				gotStuff = true;
				return;
			}
		}
		gotStuff = false;
	}


	public void OnDrag(PointerEventData eventData)
	{
		if (gotStuff) {
			// Hovering over nothing keeps the previous target, so a drop just outside a slot still
			// uses the last slot hovered.
			if (eventData.pointerCurrentRaycast.gameObject != null) {
				currentHover = eventData.pointerCurrentRaycast.gameObject;
				if (currentHover.tag == "Slot" || currentHover.tag == "ChestSlot" || currentHover.tag == "ItemDestroyZone") {
					targetSlot = currentHover;
				} else {
					targetSlot = null;
				}
			}
			mousePos = Input.mousePosition;
			iconDragger.transform.position = mousePos;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (gotStuff) {
			// Deleting zeroes all four fields of the source cell and redraws it.
			if (targetSlot && targetSlot.tag == "ItemDestroyZone") {
				GetComponent<MyId> ().slot.propID [0] = 0;
				GetComponent<MyId> ().slot.quantity [0] = 0;
				GetComponent<MyId> ().slot.maxStack [0] = 0;
				GetComponent<MyId> ().slot.propCond [0] = 0;
				GetComponent<MyId> ().SetID_in_that_cell ();

				iconDragger.SetActive (false);
				return;
			}

			if (targetSlot && targetSlot != sourceSlot) {
				int target_item_id = targetSlot.GetComponent<MyId> ().slot.propID [0];
				int target_item_quantity = targetSlot.GetComponent<MyId> ().slot.quantity [0];
				int target_item_maxStack = targetSlot.GetComponent<MyId> ().slot.maxStack [0];
				int target_item_propCond = targetSlot.GetComponent<MyId> ().slot.propCond [0];

				int source_item_id = GetComponent<MyId> ().slot.propID [0];
				int source_item_quantity = GetComponent<MyId> ().slot.quantity [0];
				int source_item_maxStack = GetComponent<MyId> ().slot.maxStack [0];
				int source_item_propCond = GetComponent<MyId> ().slot.propCond [0];

				// Different items, including an empty target, swap all four fields.
				if (source_item_id != target_item_id) {
					targetSlot.GetComponent<MyId> ().slot.propID [0] = source_item_id;
					targetSlot.GetComponent<MyId> ().slot.quantity [0] = source_item_quantity;
					targetSlot.GetComponent<MyId> ().slot.maxStack [0] = source_item_maxStack;
					targetSlot.GetComponent<MyId> ().slot.propCond [0] = source_item_propCond;

					GetComponent<MyId> ().slot.propID [0] = target_item_id;
					GetComponent<MyId> ().slot.quantity [0] = target_item_quantity;
					GetComponent<MyId> ().slot.maxStack [0] = target_item_maxStack;
					GetComponent<MyId> ().slot.propCond [0] = target_item_propCond;
				} else {
					// For the same item, the stacks merge when they fit: 3 on the target plus 4
					// dragged, with maxStack 10, gives 7 and empties the source.
					if (target_item_quantity + source_item_quantity <= target_item_maxStack) {
						targetSlot.GetComponent<MyId> ().slot.quantity [0] = target_item_quantity + source_item_quantity;
						GetComponent<MyId> ().slot.propID [0] = 0;
						GetComponent<MyId> ().slot.quantity [0] = 0;
						GetComponent<MyId> ().slot.maxStack [0] = 0;
						GetComponent<MyId> ().slot.propCond [0] = 0;
					} else if (source_item_propCond == 0) {
						targetSlot.GetComponent<MyId> ().slot.quantity [0] = target_item_maxStack;
						GetComponent<MyId> ().slot.propID [0] = source_item_id;
						GetComponent<MyId> ().slot.quantity [0] = source_item_quantity + target_item_quantity - target_item_maxStack;
					} else {
						targetSlot.GetComponent<MyId> ().slot.propCond [0] = source_item_propCond;
						GetComponent<MyId> ().slot.propCond [0] = target_item_propCond;
					}
				}

				targetSlot.GetComponent<MyId> ().SetID_in_that_cell ();
				GetComponent<MyId> ().SetID_in_that_cell ();
			}

			// Saves the target's container here; the source's container is saved below according
			// to isChest.
			if (targetSlot && targetSlot.tag == "ChestSlot") {
				targetSlot.GetComponentInParent<ChestCells> ().SaveData ();
			} else {
				slManager.SaveSlots ();
			}

			if (isChest == false) {
				slManager.SaveSlots ();
			} else
				chestManager.SaveData ();

			currentHover = null;
			iconDragger.SetActive (false);
		}
	}


}

/*
 * Lets the player pick one of the held consumables or weapons, or a newly found one, to throw
 * away. ShowItemMode or ShowWeaponMode fills the icon slots and the matching name and description
 * lists, then moves the panel into view. Update moves the highlight with directional input, and on
 * Select PickedTrash passes the chosen slot to PlayerInstanceData and hides everything. As the
 * highlight moves, names and descriptions are shown through the shared NameDescGUI.
 */
using UnityEngine;
using System.Collections.Generic;


public class ThrowawayGUI : MonoBehaviour {
	public GameObject throwawayObject;
	public PlayerInstanceData playerData;
	public NameDescGUI nameDescGui;

    public GameObject[] iconObjects = new GameObject[6];
	public GameObject highlightCircle;

	public Transform activePos;
	public Transform hiddenPos;


	public GameObject itemBorder, weaponBorder;
	public Material emptySpriteMat;

	/// <summary>
	/// Hidden is the first enum value, so input is ignored until a Show method sets a mode.
	/// </summary>
	Mode mode;

	int totalOptions = 4;
	int selection;

	List<string> nameStrings = new List<string>();
	List<string> descStrings = new List<string>();

	/// <summary>
	/// Set again with the repeat delay on each show, so a direction held when the picker opens does
	/// not move the selection at once.
	/// </summary>
	bool holdingButton = true;
	float timeBetweenMenuSelectionsWhileHoldingButton = .15f;
	float timeUntilNextMenuSelectionWhileHoldingButton;

	void Start (){
		HideAll ();
	}

	/// <summary>
	/// Left and right are checked before vertical, and Select only counts in a frame with no
	/// direction held. A direction moves the selection at once when first pressed, then waits three
	/// repeat delays (0.45 s) and steps every 0.15 s while held; any frame with no input resets
	/// this.
	/// </summary>
	void Update () {
		if (mode != Mode.Hidden) {
			if (Input.GetAxisRaw ("Horizontal") == -1) {
				if (!holdingButton) {
					PreviousSelection ();
					StartButtonHold ();
				} else {
					if (holdingButton && (timeUntilNextMenuSelectionWhileHoldingButton <= 0)) {
						PreviousSelection ();
						timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
					} else if (holdingButton) {
						timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
					}
				}
			} else if (Input.GetAxisRaw ("Horizontal") == 1) {
				if (!holdingButton) {
					NextSelection ();
					StartButtonHold ();
				} else {
					if (holdingButton && (timeUntilNextMenuSelectionWhileHoldingButton <= 0)) {
						NextSelection ();
						timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
					} else if (holdingButton) {
						timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
					}
				}
			} else if (Input.GetAxisRaw ("Vertical") != 0) {
				if (!holdingButton) {
					SwapVerticalSelection ();
					StartButtonHold ();
				} else {
					if (holdingButton && (timeUntilNextMenuSelectionWhileHoldingButton <= 0)) {
						SwapVerticalSelection ();
						timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
					} else if (holdingButton) {
						timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
					}
				}
			} else if (Input.GetButtonDown ("Select")) {
				PickedTrash();
				ResetButtonHold();
			} else {
				ResetButtonHold ();
			}
		}
	}

	void ResetButtonHold () {
		holdingButton = false;
		timeUntilNextMenuSelectionWhileHoldingButton = 0;
	}

	/// <summary>
	/// The triple delay before auto-repeat means a quick tap moves the selection only once.
	/// </summary>
	void StartButtonHold () {
		holdingButton = true;
		timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton * 3;
	}

	void NextSelection () {
		selection += 1;
		if (selection > totalOptions - 1) {
			selection = 0;
		}
		SelectNumber (selection);
	}

	void PreviousSelection () {
		selection -= 1;
		if (selection < 0) {
			selection = totalOptions - 1;
		}
		SelectNumber (selection);
	}

	/// <summary>
	/// Only toggles between slots 0 and 1; from any other slot it jumps to 0.
	/// </summary>
	void SwapVerticalSelection () {
		if (selection == 0) {
			selection = 1;
		} else {
			selection = 0;
		}
		SelectNumber (selection);
	}

	/// <summary>
	/// Both string lists must hold at least num + 1 entries, which the Show methods add in slot
	/// order.
	/// </summary>
	void SelectNumber (int num) {
		highlightCircle.transform.position = iconObjects [num].transform.position;
		nameDescGui.ShowNewSelection (nameStrings [num], descStrings [num]);
	}

	/// <summary>
	/// Slot 0 shows the newly found thing, passed as index 5 for items and 4 for weapons; slots 1
	/// and up map to the held index one lower, so item slot 3 throws item 2.
	/// </summary>
	void PickedTrash() {
		switch (mode) {
		case Mode.ItemMode:
			if (selection == 0) {
				playerData.ThrowawayItemNumber(5, true);
			} else {
				playerData.ThrowawayItemNumber(selection - 1, true);
			}
			break;

		case Mode.WeaponMode:
			if (selection == 0) {
				playerData.ThrowawayWeaponNumber(4, true);
			} else {
				playerData.ThrowawayWeaponNumber(selection - 1, true);
			}
			break;
		}
		HideAll();
		nameDescGui.HideAll();
		mode = Mode.Hidden;
	}

	/// <summary>
	/// The lists are appended to, so they must already be empty from HideAll; newConsumables needs
	/// at least five entries, which fill slots 1 to 5.
	/// </summary>
	public void ShowItemMode (List<GameObject> newConsumables, GameObject newestConsumable) {
		mode = Mode.ItemMode;


		//Show Border
		itemBorder.renderer.enabled = true;
		weaponBorder.renderer.enabled = false;
		totalOptions = 6;

		Consumable tempConsumable = newestConsumable.GetComponent<Consumable> ();
		iconObjects [0].renderer.material = tempConsumable.icon;
		nameStrings.Add (tempConsumable.name);
		descStrings.Add (tempConsumable.itemDescription);


		for (int i = 0; i < 5; i++) {
			tempConsumable = newConsumables [i].GetComponent<Consumable> ();
			iconObjects [i + 1].renderer.material = tempConsumable.icon;
			nameStrings.Add (tempConsumable.name);
			descStrings.Add (tempConsumable.itemDescription);
		}

		selection = 0;
		SelectNumber (selection);
		StartButtonHold ();

		throwawayObject.transform.position = activePos.position;
	}

	public void ShowWeaponMode (List<Weapon> newWeapons, Weapon newestWeapon) {
		mode = Mode.WeaponMode;

		itemBorder.renderer.enabled = false;
		weaponBorder.renderer.enabled = true;
		totalOptions = 5;

		// With totalOptions at 5, slot 5 can't be reached, so its icon is blanked.
		iconObjects [5].renderer.material = emptySpriteMat;

		iconObjects [0].renderer.material = newestWeapon.icon;
		nameStrings.Add (newestWeapon.name);
		descStrings.Add (newestWeapon.itemDescription);


		for (int i = 0; i < 4; i++) {
			iconObjects [i + 1].renderer.material = newWeapons [i].icon;
			nameStrings.Add (newWeapons[i].name);
			descStrings.Add (newWeapons[i].itemDescription);
		}

		selection = 0;
		SelectNumber (selection);
		StartButtonHold ();

		throwawayObject.transform.position = activePos.position;
	}

	/// <summary>
	/// Leaves mode unchanged, so PickedTrash sets Hidden itself to stop input.
	/// </summary>
	public void HideAll () {
		nameStrings.Clear ();
		descStrings.Clear ();
		throwawayObject.transform.position = hiddenPos.position;
	}

	public enum Mode
	{
		Hidden,
		WeaponMode,
		ItemMode
	}
}

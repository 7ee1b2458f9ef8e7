/*
 * Runs the map menu: a panel moved between a hidden and an active anchor, holding three submenus
 * (weapons, items, relics). Only the selected submenu sits at the active submenu anchor; the
 * others wait at the hidden one. Other code fills the slots through the New*, Null* and
 * ReformRelics setters and gates the menu with EnableMenuGui and DisableMenuGui. OpenMenu and
 * CloseMenu act only after the state has left Disabled. While Active, Update turns the horizontal
 * axis into PreviousSubmenu and NextSubmenu calls with a hold-to-repeat delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapMenuGUI : MonoBehaviour {
	public enum State {Disabled, Hidden, Active};
	public enum SubMenu{Weapons, Items, Relics};
	/// <summary>
	/// Starts Disabled, so OpenMenu does nothing until EnableMenuGui has been called.
	/// </summary>
	State state = State.Disabled;
	SubMenu submenu = SubMenu.Weapons;
	
	
	public GameObject mapMenuObject;
	public Transform activeLocation;
	public Transform hiddenLocation;
	public Material emptySprite;
	
	// Main Menu Info
	public GameObject characterFaceIcon;
	public TextMesh characterNameText;
	public TextMesh AttackStatText;
	public TextMesh DefenseStatText;
	public TextMesh PreparationStatText;
	public TextMesh SpeedStatText;
	public TextMesh DescriptionText;
	public GameObject submenuHighlightIcon;
	public Transform weaponsSubmenuIconPosition;
	public Transform itemsSubmenuIconPosition;
	public Transform relicsSubmenuIconPosition;
	

	
	// Sub Menu Info
	public GameObject weaponSubmenu;
	public GameObject itemSubmenu;
	public GameObject relicSubmenu;
	
	public Transform activeSubmenuPosition;
	public Transform hiddenSubmenuPosition;
	
	public GameObject weapon1icon;
	public GameObject weapon2icon;
	public GameObject weapon3icon;
	public GameObject weapon4icon;
	
	public TextMesh weapon1nameText;
	public TextMesh weapon2nameText;
	public TextMesh weapon3nameText;
	public TextMesh weapon4nameText;
	
	string weapon1descText;
	string weapon2descText;
	string weapon3descText;
	string weapon4descText;
	
	public GameObject item1icon;
	public GameObject item2icon;
	public GameObject item3icon;
	public GameObject item4icon;
	public GameObject item5icon;
	
	public TextMesh item1nameText;
	public TextMesh item2nameText;
	public TextMesh item3nameText;
	public TextMesh item4nameText;
	public TextMesh item5nameText;
	
	string item1descText;
	string item2descText;
	string item3descText;
	string item4descText;
	string item5descText;

	List<Material> relicIcons = new List<Material>();
	List<string> relicNameStrs = new List<string>();
	List<string> relicDescStrs = new List<string>();
	
	/// <summary>
	/// Starts true, but with timeUntilNextMenuSelectionWhileHoldingButton at 0 an axis already
	/// held when the menu first opens still switches submenu at once.
	/// </summary>
	bool holdingButton = true;
	/// <summary>
	/// ReformRelics indexes slots 0 to 19, so this array needs at least 20 entries.
	/// </summary>
	public GameObject[] relicObjects;
	/// <summary>
	/// Seconds between repeated submenu changes while an arrow stays held.
	/// </summary>
	float timeBetweenMenuSelectionsWhileHoldingButton = 0.15f;
	/// <summary>
	/// Countdown to the next repeated change. At zero or below, a held axis switches submenu on
	/// that frame.
	/// </summary>
	float timeUntilNextMenuSelectionWhileHoldingButton = 0;
	/// <summary>
	/// Calling NextSubmenu and then PreviousSubmenu goes Weapons to Items and back to Weapons. This
	/// places all three submenus and the highlight icon, leaving the weapons submenu shown.
	/// </summary>
	public void Start () {
		mapMenuObject.transform.position = hiddenLocation.position;
		NextSubmenu();
		PreviousSubmenu();
	}
	
	/// <summary>
	/// Left and right share one hold timer. The first press switches at once and arms a 0.45 s
	/// delay (3 × 0.15). Each frame held then counts down, and when the timer reaches zero the menu
	/// switches and re-arms 0.15 s. So a held arrow repeats after about 0.45 s and then about every
	/// 0.15 s.
	/// </summary>
	public void Update(){
		if(state == State.Active){
			if(Input.GetAxisRaw("Horizontal") == -1){
				if(holdingButton == false){
					PreviousSubmenu();
					StartButtonHold();
				}
				else if(holdingButton == true && timeUntilNextMenuSelectionWhileHoldingButton <= 0){
					PreviousSubmenu();
					timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
				}
				else if(holdingButton == true){
					timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
				}
			}
			else if(Input.GetAxisRaw("Horizontal") == 1){
				if(holdingButton == false){
					NextSubmenu();
					StartButtonHold();
				}
				else if(holdingButton == true && timeUntilNextMenuSelectionWhileHoldingButton <= 0){
					NextSubmenu();
					timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
				}
				else if(holdingButton == true){
					timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
				}
			}
			else if(Input.GetButtonDown("Select")){
				ResetButtonHold();
			}
			else if(Input.GetButtonDown("Cancel")){
				ResetButtonHold();
			}
			else{
				ResetButtonHold();
			}
		}
	}

	private void ResetButtonHold(){
		holdingButton = false;
		timeUntilNextMenuSelectionWhileHoldingButton = 0;
	}
	
	private void StartButtonHold(){
		holdingButton = true;
		// The first repeat waits three times the normal interval.
		timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton * 3f;
	}
	
	/// <summary>
	/// This also moves the whole panel to the active anchor in one step, with no animation.
	/// </summary>
	public void OpenMenu () {
		if(state != State.Disabled){
			state = State.Active;
			mapMenuObject.transform.position = activeLocation.position;
		}
	}
	
	public void CloseMenu () {
		if(state != State.Disabled){
			state = State.Hidden;
			mapMenuObject.transform.position = hiddenLocation.position;
		}
	}
	
	/// <summary>
	/// Cycles forward Weapons → Items → Relics → Weapons. Each case places all three submenus, so
	/// exactly one stays at the active anchor.
	/// </summary>
	public void NextSubmenu () {
		switch(submenu){
			case SubMenu.Weapons:
				weaponSubmenu.transform.position = hiddenSubmenuPosition.position;
				itemSubmenu.transform.position = activeSubmenuPosition.position;
				relicSubmenu.transform.position = hiddenSubmenuPosition.position;
				submenuHighlightIcon.transform.position = itemsSubmenuIconPosition.position;
				submenu = SubMenu.Items;
			break;
			case SubMenu.Items:
				weaponSubmenu.transform.position = hiddenSubmenuPosition.position;
				itemSubmenu.transform.position = hiddenSubmenuPosition.position;
				relicSubmenu.transform.position = activeSubmenuPosition.position;
				submenuHighlightIcon.transform.position = relicsSubmenuIconPosition.position;
				submenu = SubMenu.Relics;
			break;
			case SubMenu.Relics:
				weaponSubmenu.transform.position = activeSubmenuPosition.position;
				itemSubmenu.transform.position = hiddenSubmenuPosition.position;
				relicSubmenu.transform.position = hiddenSubmenuPosition.position;
				submenuHighlightIcon.transform.position = weaponsSubmenuIconPosition.position;
				submenu = SubMenu.Weapons;
			break;
		}
	}
	/// <summary>
	/// The reverse cycle of NextSubmenu: Weapons → Relics → Items → Weapons.
	/// </summary>
	public void PreviousSubmenu () {
		switch(submenu){
			case SubMenu.Weapons:
				weaponSubmenu.transform.position = hiddenSubmenuPosition.position;
				itemSubmenu.transform.position = hiddenSubmenuPosition.position;
				relicSubmenu.transform.position = activeSubmenuPosition.position;
				submenuHighlightIcon.transform.position = relicsSubmenuIconPosition.position;
				submenu = SubMenu.Relics;
			break;
			case SubMenu.Items:
				weaponSubmenu.transform.position = activeSubmenuPosition.position;
				itemSubmenu.transform.position = hiddenSubmenuPosition.position;
				relicSubmenu.transform.position = hiddenSubmenuPosition.position;
				submenuHighlightIcon.transform.position = weaponsSubmenuIconPosition.position;
				submenu = SubMenu.Weapons;
			break;
			case SubMenu.Relics:
				weaponSubmenu.transform.position = hiddenSubmenuPosition.position;
				itemSubmenu.transform.position = activeSubmenuPosition.position;
				relicSubmenu.transform.position = hiddenSubmenuPosition.position;
				submenuHighlightIcon.transform.position = itemsSubmenuIconPosition.position;
				submenu = SubMenu.Items;
			break;
		}
	}
	
	public void NewCharacter(Material newFaceIcon, string newCharacterName){
		characterFaceIcon.renderer.material = newFaceIcon;
		characterNameText.text = (newCharacterName);
	}
	
	public void NewStatText(int newAttack, int newDefense, int newPreparation, int newSpeed){
		AttackStatText.text = newAttack.ToString ();
		DefenseStatText.text = newDefense.ToString ();
		PreparationStatText.text = newPreparation.ToString ();
		SpeedStatText.text = newSpeed.ToString ();
	}
	
	/// <summary>
	/// Slots are numbered 1 to 4. Any other number changes nothing.
	/// </summary>
	public void NewWeapon(int wepNumber, Material wepmat, string wepname, string wepdesc){
		switch(wepNumber){
			case 1:
				weapon1icon.renderer.material = wepmat;
				weapon1nameText.text = wepname;
				weapon1descText = wepdesc;
			break;
			case 2:
				weapon2icon.renderer.material = wepmat;
				weapon2nameText.text = wepname;
				weapon2descText = wepdesc;
			break;
			case 3:
				weapon3icon.renderer.material = wepmat;
				weapon3nameText.text = wepname;
				weapon3descText = wepdesc;
			break;
			case 4:
				weapon4icon.renderer.material = wepmat;
				weapon4nameText.text = wepname;
				weapon4descText = wepdesc;
			break;
			default:
			break;
		}
	}
	
	
	/// <summary>
	/// Empties a weapon slot with emptySprite and blank strings. Numbers outside 1 to 4 are
	/// ignored.
	/// </summary>
	public void NullWeapon(int wepNumber){
		switch(wepNumber){
			case 1:
				weapon1icon.renderer.material = emptySprite;
				weapon1nameText.text = (string.Empty);
				weapon1descText = string.Empty;
			break;
			case 2:
				weapon2icon.renderer.material = emptySprite;
				weapon2nameText.text = (string.Empty);
				weapon2descText = string.Empty;
			break;
			case 3:
				weapon3icon.renderer.material = emptySprite;
				weapon3nameText.text = (string.Empty);
				weapon3descText = string.Empty;
			break;
			case 4:
				weapon4icon.renderer.material = emptySprite;
				weapon4nameText.text = (string.Empty);
				weapon4descText = string.Empty;
			break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Item slots are numbered 1 to 5. Other numbers match no case and change nothing.
	/// </summary>
	public void NewItem(int itemNumber, Material itemicon, string itemname, string itemdesc){
		switch(itemNumber){
			case 1:
				item1icon.renderer.material = itemicon;
				item1nameText.text = itemname;
				item1descText = itemdesc;
			break;
			case 2:
				item2icon.renderer.material = itemicon;
				item2nameText.text = itemname;
				item2descText = itemdesc;
			break;
			case 3:
				item3icon.renderer.material = itemicon;
				item3nameText.text = itemname;
				item3descText = itemdesc;
			break;
			case 4:
				item4icon.renderer.material = itemicon;
				item4nameText.text = itemname;
				item4descText = itemdesc;
			break;
			case 5:
				item5icon.renderer.material = itemicon;
				item5nameText.text = itemname;
				item5descText = itemdesc;
			break;
		}
	}
	
	public void NullItem(int itemNumber){
		switch(itemNumber){
			case 1:
				item1icon.renderer.material = emptySprite;
				item1nameText.text = (string.Empty);
				item1descText = string.Empty;
			break;
			case 2:
				item2icon.renderer.material = emptySprite;
				item2nameText.text = (string.Empty);
				item2descText = string.Empty;
			break;
			case 3:
				item3icon.renderer.material = emptySprite;
				item3nameText.text = (string.Empty);
				item3descText = string.Empty;
			break;
			case 4:
				item4icon.renderer.material = emptySprite;
				item4nameText.text = (string.Empty);
				item4descText = string.Empty;
			break;
			case 5:
				item5icon.renderer.material = emptySprite;
				item5nameText.text = (string.Empty);
				item5descText = string.Empty;
			break;
		}
	}
	
	/// <summary>
	/// Rebuilds the three relic lists from newRelics, then repaints the 20 fixed slots. For
	/// example, 3 relics fill slots 0 to 2 with their icons and slots 3 to 19 with emptySprite.
	/// Relics past the twentieth stay in the lists but are not drawn.
	/// </summary>
	public void ReformRelics(Relic[] newRelics){
		relicIcons.Clear();
		relicNameStrs.Clear();
		relicDescStrs.Clear();
		foreach(Relic r in newRelics){
			relicIcons.Add(r.icon);
			relicNameStrs.Add(r.itemName);
			relicDescStrs.Add(r.itemDescription);
		}
		
		for(int i = 0; i < 20; i++){
			if(relicIcons.Count > i){
				relicObjects[i].renderer.material = relicIcons[i];
			}
			else{
				relicObjects[i].renderer.material = emptySprite;
			}
		}
	}
	
	/// <summary>
	/// Only changes the state. The panel stays where it is until OpenMenu moves it.
	/// </summary>
	public void EnableMenuGui(){
			state = State.Hidden;
	}
	
	/// <summary>
	/// Leaves the panel where it is. OpenMenu and CloseMenu are then ignored until EnableMenuGui is
	/// called.
	/// </summary>
	public void DisableMenuGui(){
			state = State.Disabled;
	}
}

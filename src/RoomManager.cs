using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds five switches, the first being doorsOpen, mirrored in a five-character state code of '1'
/// and '0'.
/// </summary>
public class RoomManager : MapEnum {
	//TRUE = open
	[HideInInspector]
	public bool doorsOpen = true;
	public bool switch2 = false;
	public bool switch3 = false;
	public bool switch4 = false;
	public bool switch5 = false;

	public GameObject closeDoorsPFX;
	public GameObject openDoorsPFX;

	private int roomNumber;

	//Create a string variable that will grow with the data of the switches
	[HideInInspector]
	private string currentStateCode = "a";
	//TRUE = Chars 1
	//FALSE = Chars 0

	//Regional Data Filled in at Room/NPC Awake
	[HideInInspector]
	public RegionBattleData regionDatabase;

	//Tiles arn't spawned in yet at Room.Awake(), but are by the time any NPC is
	private List<CameraTile> cameraTiles = new List<CameraTile>();

	public virtual void Awake () {
		//Build the starting state code
		SetCurrentStateCode();
	}

	public void CloseAllDoors() {
		//Spawn a PFX
		if (closeDoorsPFX != null) {
			Instantiate(closeDoorsPFX, transform.position, Quaternion.identity);
		}
		
		//Iterate through all the cameraTiles associated with the room and close their doors
		for (int i = 0; i < cameraTiles.Count; i++) {
			cameraTiles[i].CloseDoor();
		}
	}

	public void OpenAllDoors() {
		//Spawn a PFX
		if (openDoorsPFX != null) {
			Instantiate(openDoorsPFX, transform.position, Quaternion.identity);
		}
		
		//Iterate through all the cameraTiles associated with the room and open their doors
		for (int i = 0; i < cameraTiles.Count; i++) {
			cameraTiles[i].OpenDoor();
			// Once opened, the tiles no longer relock the room on later entries.
			cameraTiles[i].closeDoorsOnEnter = false;
		}
	}

	//Functions
	public virtual void PrepareRoom() {

	}

	public virtual bool AreDoorsOpen() {
		return doorsOpen;
	}

	public void AddNewCameraTile(CameraTile newCameraTile) {
		cameraTiles.Add (newCameraTile);
	}

	/// <summary>
	/// Setting the region database triggers PrepareRoom, so subclasses can rely on regionDatabase
	/// there.
	/// </summary>
	public void SetRegionDatabase(RegionBattleData newRegionDatabase) {
		regionDatabase = newRegionDatabase;
		PrepareRoom ();
	}

	//Room Number Code
	public void SetRoomNumber(int newRoomNumber) {
		roomNumber = newRoomNumber;
	}

	public int ReturnRoomNumber() {
		return roomNumber;
	}
	
	/// <summary>
	/// Marks the room cleared by turning on switch 1 (doorsOpen) and opening every tile's door.
	/// </summary>
	public void RoomComplete() {
		SwitchOn (1);
		OpenAllDoors ();
	}

	/// <summary>
	/// Numbers outside 1 to 5 change nothing but still rebuild the state code.
	/// </summary>
	public void SwitchOn(int switchNum) {
		switch (switchNum) {
		case 1:
			doorsOpen = true;
			break;
		case 2:
			switch2 = true;
			break;
		case 3:
			switch3 = true;
			break;
		case 4:
			switch4 = true;
			break;
		case 5:
			switch5 = true;
			break;
		}
		
		SetCurrentStateCode ();
	}
	
	public void SwitchOff(int switchNum) {
		switch (switchNum) {
		case 1:
			doorsOpen = false;
			break;
		case 2:
			switch2 = false;
			break;
		case 3:
			switch3 = false;
			break;
		case 4:
			switch4 = false;
			break;
		case 5:
			switch5 = false;
			break;
		}
		
		SetCurrentStateCode ();
	}
	
	//Generates the code that encapsulates the room, as its own unique identifier
	public void SetCurrentStateCode() {
		currentStateCode = string.Empty;
		
		if (doorsOpen == true) {
			currentStateCode += "1";
		} else {
			currentStateCode += "0";
		}
		
		if (switch2 == true) {
			currentStateCode += "1";
		} else {
			currentStateCode += "0";
		}
		
		if (switch3 == true) {
			currentStateCode += "1";
		} else {
			currentStateCode += "0";
		}
		
		if (switch4 == true) {
			currentStateCode += "1";
		} else {
			currentStateCode += "0";
		}
		
		if (switch5 == true) {
			currentStateCode += "1";
		} else {
			currentStateCode += "0";
		}
	}

	public void LoadRoomStateWithCode(string passedStateCode) {
		// Reads index 0 without a length check, so an empty code throws; shorter codes leave the
		// missing switches off.
		if (passedStateCode[0] == '1') {
			doorsOpen = true;
		} else {
			doorsOpen = false;
		}
		
		if (passedStateCode.Length > 1 && passedStateCode[1] == '1') {
			switch2 = true;
		} else {
			switch2 = false;
		}
		
		if (passedStateCode.Length > 2 && passedStateCode[2] == '1') {
			switch3 = true;
		} else {
			switch3 = false;
		}
		
		if (passedStateCode.Length > 3 && passedStateCode[3] == '1') {
			switch4 = true;
		} else {
			switch4 = false;
		}
		
		if (passedStateCode.Length > 4 && passedStateCode[4] == '1') {
			switch5 = true;
		} else {
			switch5 = false;
		}
		
		SetCurrentStateCode ();	
	}
}

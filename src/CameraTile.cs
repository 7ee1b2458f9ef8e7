using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class CameraTile : MapEnum {
	//These are generated at the room's location so they can update in real-time and provide informative feedback for the tool-maker
	//Objects pre-defined with shaders
	public GameObject closedDoorTile;

	//Closes when we enter, but only on the first time
	[HideInInspector]
	public bool closeDoorsOnEnter = false;
	
	//Find my doors ref
	private GameObject currentClosedDoorTile;

	RoomManager room;

	public RoomManager ReturnRoom() {
		return room;
	}

	public void SetNewRoomState(RoomManager newRoom) {
		room = newRoom;
		room.AddNewCameraTile(this);
		// Tiles of a room whose doors are closed start set to lock on entry.
		closeDoorsOnEnter = !room.AreDoorsOpen();
	}

	public void CloseDoorsDelay(float lockDelay = 0.0f) {
		// Invoked on the room, so the delay runs on the room's schedule and closes all of its
		// tiles together.
		room.Invoke("CloseAllDoors", lockDelay);
	}

	public void CloseDoor() {
		// Offset by Vector3.back to draw in front of the tile; the reference is what OpenDoor
		// destroys.
		currentClosedDoorTile = (GameObject)Instantiate (closedDoorTile, transform.position + Vector3.back, Quaternion.identity);
	}

	public void OpenDoor() {
		Destroy (currentClosedDoorTile);
	}
}

/*
 * Hands one RoomManager to both linked camera tiles through SetNewRoomState.
 */
using UnityEngine;

public class DoorSetup : MonoBehaviour {

	public CameraTile cameraTile1, cameraTile2;

	public void PassRoomTransformAndStateManager (RoomManager newRoomState) {
		cameraTile1.SetNewRoomState (newRoomState);
		cameraTile2.SetNewRoomState (newRoomState);
	}
}

/*
 * Teleport tile linked to a partner tile object; it reports the partner's position and room.
 */
using UnityEngine;

public class TeleportTile : MapEnum {

	public GameObject linkedTileObject;
	public TeleportTile linkedTile;
	public RoomManager room;

	public void SetLinkedTile(GameObject newLinkedTile) {
		linkedTileObject = newLinkedTile;
		linkedTile = newLinkedTile.GetComponent<TeleportTile>();
	}

	public Vector3 ReturnLinkedTilePosition() {
		Vector3 newPos = linkedTileObject.transform.position;
		// Z is forced to 0, so a partner at (5, 3, -1) yields (5, 3, 0).
		return new Vector3(newPos.x, newPos.y, 0.0f);
	}

	public RoomManager ReturnLinkedTileRoom() {
		return linkedTile.room;
	}
}

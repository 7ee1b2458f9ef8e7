/*
 * Room that exposes its teleport tile to callers through ReturnTeleportTile.
 */
using UnityEngine;

public class TeleportRoom : RoomManager {

	public TeleportTile teleportTile;

	public TeleportTile ReturnTeleportTile() {
		return teleportTile;
	}
}

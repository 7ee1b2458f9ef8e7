/*
 * Room type whose doors always count as open, whatever the stored flag says.
 */
using UnityEngine;

public class EmptyRoom : RoomManager {
	public override bool AreDoorsOpen() {
		return true;
	}
}

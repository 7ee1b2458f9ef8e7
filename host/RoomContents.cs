using UnityEngine;

/// <summary>
/// What the rooms hold: pickups, chests, stands, wells, fountains, the throwaway picker's content,
/// the shop, armory, freebie and bonus rooms, and the five databases.
/// </summary>
public static class RoomContents
{
	public static GameObject shopRoom, armoryRoom, freebieRoom, bonusRoom, smallChest; // TEMP (map branch only) until RoomContents lands
	public static void BuildPrefabs() { }
	public static void Databases(GameObject database) { }
}

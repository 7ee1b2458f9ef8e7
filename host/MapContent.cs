using System.Text;
using UnityEngine;

/// <summary>
/// The overworld: the "Test Overworld Map" scene, the room, door and wall prefabs, the map player
/// and the things found in rooms.
/// </summary>
public static class MapContent
{
	public static GameObject playerPrefab;

	public static void BuildPrefabs() { }
	public static void Overworld() { }
	public static void Status(StringBuilder s) { }
}

using UnityEngine;

/// <summary>
/// Adds nothing to RoomManager.
/// </summary>
public class FreebieRoom : RoomManager {

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}

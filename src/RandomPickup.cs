/*
 * Rolls once on Start: percentChanceForSmallChest out of 100 gives a small chest, otherwise a
 * database pickup, both at this spot; then the spawner destroys itself.
 */
using UnityEngine;

public class RandomPickup : MonoBehaviour {
	public int percentChanceForSmallChest;
	public GameObject smallChestObject;

	private DatabaseManager omniDatabase;

	// Use this for initialization
	public void Start () {
		omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>(); 

		//Drop or don't drop the item
		if (percentChanceForSmallChest > (Random.value * 100.0f)) {
			DropSmallChest();
		} else {
			DropPickup();
		}

		Destroy (gameObject);
	}

	public void DropPickup() {
		GameObject newPickup = omniDatabase.DrawPickup();
		// A null draw from the database drops nothing.
		if (newPickup != null) {
			Instantiate(newPickup, transform.position, Quaternion.identity);
		}
	}

	public void DropSmallChest() {
		Instantiate(smallChestObject, transform.position, Quaternion.identity);
	}
}

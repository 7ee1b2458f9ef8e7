/*
 * When prepared, asks the shared database to draw armory weapons for this room;
 * RecieveTwoQualifiedWeapons then puts one weapon on each of the two stands.
 */
using UnityEngine;

public class ArmoryRoom : RoomManager {

	public WeaponStand weaponStand1;
	public WeaponStand weaponStand2;

	private DatabaseManager omniDatabase;

	public override void PrepareRoom() {
		omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();
		omniDatabase.DrawArmoryWeapons(this);
	}

	public void RecieveTwoQualifiedWeapons(GameObject chosenWep1, GameObject chosenWep2) {
		weaponStand1.SetupArmoryStand(chosenWep1, this);
		weaponStand2.SetupArmoryStand(chosenWep2, this);
	}

	/// <summary>
	/// A stand in this armory calls this when its weapon is taken, so taking one clears both.
	/// </summary>
	public void RemoveBothWeapons() {
		weaponStand1.RemoveThisWeapon();
		weaponStand2.RemoveThisWeapon();
	}
}

/*
 * Is the single entry point for random loot and index lookups. Each method hands the call to one
 * of five database components assigned in the inspector and returns their result unchanged, so any
 * null or range behaviour comes from those databases.
 */
using UnityEngine;

public class DatabaseManager : MonoBehaviour
{
	public PickupDatabase pickups;
	public ConsumableDatabase consumables;
	public WeaponDatabase weapons;
	public RelicDatabase relics;
	public BoosterDatabase boosters;
	
	public GameObject DrawPickup ()
	{ 
		return pickups.RollForNewPickup();
	}
	/// <summary>
	/// Shop draws skip coin pickups and have no chance of nothing, unlike DrawPickup.
	/// </summary>
	public GameObject DrawShopPickup ()
	{ 
		return pickups.RollForNewShopPickup();
	}
	public GameObject DrawConsumable ()
	{
		return consumables.RollForNewConsumable();
	}
	public GameObject DrawWeapon ()
	{
		return weapons.RollForUniqueWeaponAtCompleteRandom();
	}
	public bool DrawArmoryWeapons (ArmoryRoom targetRoom)
	{
		return weapons.RollForArmoryWeapons(targetRoom);
	}
	public bool CheckIfWeaponHasBeenSeen(GameObject weaponToCheck)
	{
		return weapons.CheckIfWeaponHasBeenSeen(weaponToCheck);
	}
	public int ReturnWeaponIndex(GameObject weaponToCheck)
	{
		return weapons.ReturnWeaponIndex(weaponToCheck);
	}
	public GameObject DrawRelic ()
	{
		return relics.RollForUniqueRelicAtCompleteRandom();
	}
	public bool CheckIfRelicHasBeenSeen(GameObject relicToCheck)
	{
		return relics.CheckIfRelicHasBeenSeen(relicToCheck);
	}
	public int ReturnRelicIndex(GameObject relicToCheck)
	{
		return relics.ReturnRelicIndex(relicToCheck);
	}
	public GameObject DrawBooster ()
	{
		return boosters.RollForUniqueBoosterAtCompleteRandom();
	}
}

using UnityEngine;

/// <summary>
/// Single access point that forwards draws and lookups to the separate databases.
/// </summary>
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
		bool armoryPacked = weapons.RollForArmoryWeapons(targetRoom);	
		return armoryPacked;	
	}
	public bool CheckIfWeaponHasBeenSeen(GameObject weaponToCheck)
	{
		bool isWeaponNew = weapons.CheckIfWeaponHasBeenSeen(weaponToCheck);
		return isWeaponNew;
	}
	public int ReturnWeaponIndex(GameObject weaponToCheck)
	{
		int weaponIndex = weapons.ReturnWeaponIndex(weaponToCheck);
		return weaponIndex;
	}
	public GameObject DrawRelic ()
	{
		return relics.RollForUniqueRelicAtCompleteRandom();
	}
	public bool CheckIfRelicHasBeenSeen(GameObject relicToCheck)
	{
		bool isRelicNew = relics.CheckIfRelicHasBeenSeen(relicToCheck);
		return isRelicNew;
	}
	public int ReturnRelicIndex(GameObject relicToCheck)
	{
		int relicIndex = relics.ReturnRelicIndex(relicToCheck);
		return relicIndex;
	}
	public GameObject DrawBooster ()
	{
		return boosters.RollForUniqueBoosterAtCompleteRandom();
	}
}

using UnityEngine;

public class ShopRoom : RoomManager {
	//Pickup Vars
	public int pickupCost;
	public Transform pickupsGoHere;
	
	//SmallChest Vars
	public int smallChestCost;
	public Transform smallChestsGoHere;
	
	//Big Thing Vars
	public enum BigThing {Booster, Relic, Weapon}
	public int boosterCost;
	public int relicCost;
	public int weaponCost;
	public Transform bigThingsGoHere;

	//Objects that need to be Checked & Instantiated
	public ShopSign pickupSign;
	public ShopSign smallChestSign;
	public ShopSign bigThingSign;

	public GameObject smallChestObject;
	public GameObject boosterStandObject;
	public GameObject relicStandObject;
	public GameObject weaponStandObject;

	private DatabaseManager omniDatabase;

	private Pickup thePickup;
	private SmallChest theSmallChest;
	private BoosterStand theBoosterStand;
	private RelicStand theRelicStand;
	private WeaponStand theWeaponStand;

	private BigThing bigThingPicked = BigThing.Booster;

	public override void PrepareRoom() {
		//Reference to the item DB
		omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();

		//Draw an item to sell
		GameObject thePickupObject = (GameObject) Instantiate(omniDatabase.DrawShopPickup(), pickupsGoHere.position, Quaternion.identity);
		thePickup = thePickupObject.GetComponent<Pickup>();
		//Set the price of this pickup
		thePickup.ActivateShopMode(pickupCost);
		pickupSign.SetCostText(pickupCost);

		//Draw an item to sell & set the price of this small chest
		GameObject theSmallChestObject = (GameObject) Instantiate(smallChestObject, smallChestsGoHere.position, Quaternion.identity);
		theSmallChest = theSmallChestObject.GetComponent<SmallChest>();
		theSmallChest.ActivateShopMode(smallChestCost);
		smallChestSign.SetCostText(smallChestCost);

		//Draw either a booster, a relic, or a weapon to sell
		bigThingPicked = (BigThing) Random.Range(0, 3);
		switch (bigThingPicked) {
		case BigThing.Booster:
			//Booster
			GameObject theBoosterStandObject = (GameObject) Instantiate(boosterStandObject, bigThingsGoHere.position, Quaternion.identity);
			theBoosterStand = theBoosterStandObject.GetComponent<BoosterStand>();
			theBoosterStand.ActivateShopMode(boosterCost);
			bigThingSign.SetCostText(boosterCost);
			break;
		case BigThing.Relic:
			//Relic
			GameObject theRelicStandObject = (GameObject) Instantiate(relicStandObject, bigThingsGoHere.position, Quaternion.identity);
			theRelicStand = theRelicStandObject.GetComponent<RelicStand>();
			theRelicStand.ActivateShopMode(relicCost);
			bigThingSign.SetCostText(relicCost);
			break;
		case BigThing.Weapon:
			//Weapon
			GameObject theWeaponStandObject = (GameObject) Instantiate(weaponStandObject, bigThingsGoHere.position, Quaternion.identity);
			theWeaponStand = theWeaponStandObject.GetComponent<WeaponStand>();
			theWeaponStand.ActivateShopMode(weaponCost);
			bigThingSign.SetCostText(weaponCost);
			break;
		}
	}
}

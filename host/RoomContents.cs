/*
 * Builds the prefabs that the overworld rooms are made of, then fills the item databases from
 * them. BuildPrefabs must run before Databases, and its order matters: the shared sparkle comes
 * before everything that uses it, and the chest and stand prefabs come before the shop and the
 * well that reference them. Each contents helper stacks the same pieces: Thing makes the faced,
 * boxed, rendered object, a component is added and wired to the sparkle, and each stand gets a
 * floating child for its prize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the rooms hold: pickups, chests, stands, wells, fountains, the shop, armory, freebie and
/// bonus rooms, and the five databases. Things the player faces sit on layer 13 with their tag and
/// a tile-sized box; rooms are 160 by 120 with their centre at the prefab's origin, so tile centres
/// are odd multiples of 5 and the middle rows and columns stay free for the doors. Contents stand in
/// the row two tiles below the centre.
/// </summary>
public static class RoomContents
{
	public static GameObject hpPickup, jpPickup, coinPickup, smallChest, weaponStand, relicStand, boosterStand;
	public static GameObject booster;
	public static GameObject shopRoom, armoryRoom, freebieRoom, bonusRoom;

	/// <summary>
	/// One Sparkle effect is shared as the open, pickup, coin, transform and healing effect of
	/// every chest, stand, pickup, well and fountain built here.
	/// </summary>
	static GameObject sparkle;

	public static void BuildPrefabs()
	{
		sparkle = Build.Effect("Sparkle");
		hpPickup = Build.Prefab(NewPickup("HPPickup", Pickup.StatToChange.HP, 10));
		jpPickup = Build.Prefab(NewPickup("JPPickup", Pickup.StatToChange.JP, 5));
		coinPickup = Build.Prefab(NewPickup("CoinPickup", Pickup.StatToChange.Coins, 5));
		smallChest = Build.Prefab(NewChest());
		// A null parent puts the stand at the root and the origin, and the returned component is
		// unwrapped to its GameObject for Build.Prefab.
		weaponStand = Build.Prefab(WeaponStandAt(null, 0, 0).gameObject);
		relicStand = Build.Prefab(RelicStandAt(null, 0, 0));
		booster = BattleContent.Item<Booster>("Vigor Seed", "Max HP +5, Attack +1");
		Booster b = booster.GetComponent<Booster>();
		b.stat1 = Booster.Stat.MaxHP;
		b.magnitude1 = 5;
		b.stat2 = Booster.Stat.Attack;
		b.magnitude2 = 1;
		boosterStand = Build.Prefab(BoosterStandAt(null, 0, 0));

		ShopRoom shop = MapContent.Room<ShopRoom>("ShopRoom").GetComponent<ShopRoom>();
		Transform r = shop.transform;
		shop.pickupCost = 3;
		shop.smallChestCost = 5;
		shop.boosterCost = 10;
		shop.relicCost = 10;
		shop.weaponCost = 10;
		// The anchors sit in the contents row at x -35, -15 and 15, and each sign below uses the
		// same x, so its price text lines up under its anchor.
		shop.pickupsGoHere = Build.Obj("PickupsGoHere", r, -35, -25).transform;
		shop.smallChestsGoHere = Build.Obj("SmallChestsGoHere", r, -15, -25).transform;
		shop.bigThingsGoHere = Build.Obj("BigThingsGoHere", r, 15, -25).transform;
		shop.pickupSign = Sign(r, -35);
		shop.smallChestSign = Sign(r, -15);
		shop.bigThingSign = Sign(r, 15);
		// The shop holds references to the prefabs themselves to stamp out what it sells; all four
		// are built above and would still be null if this block ran earlier.
		shop.smallChestObject = smallChest;
		shop.boosterStandObject = boosterStand;
		shop.relicStandObject = relicStand;
		shop.weaponStandObject = weaponStand;
		shopRoom = Build.Prefab(shop.gameObject);

		ArmoryRoom armory = MapContent.Room<ArmoryRoom>("ArmoryRoom").GetComponent<ArmoryRoom>();
		armory.weaponStand1 = WeaponStandAt(armory.transform, -15, -25);
		armory.weaponStand2 = WeaponStandAt(armory.transform, 15, -25);
		// Only these two stands set the flag; the standalone weapon stand prefab and the freebie
		// room's stand keep its default.
		armory.weaponStand1.partOfArmoryRoom = armory.weaponStand2.partOfArmoryRoom = true;
		armoryRoom = Build.Prefab(armory.gameObject);

		// The freebie room hands out a weapon and a relic; the bonus room (no class of its own, so a
		// FreebieRoom too) a booster, a wishing well and a fairy fountain. Each rolls a chest or a pickup.
		Transform freebie = MapContent.Room<FreebieRoom>("FreebieRoom").transform;
		// This is a spawn point, not a faced Thing, so it gets no box, tag or layer; its chance
		// for a small chest is set to 50 percent.
		RandomPickupAt(freebie, -35, -25);
		WeaponStandAt(freebie, 15, -25);
		RelicStandAt(freebie, 35, -25);
		freebieRoom = Build.Prefab(freebie.gameObject);

		Transform bonus = MapContent.Room<FreebieRoom>("BonusRoom").transform;
		RandomPickupAt(bonus, -35, -25);
		BoosterStandAt(bonus, -15, -25);
		// The well links the booster stand prefab, so this room has to be built after that prefab
		// exists.
		WellAt(bonus, 15, -25);
		FountainAt(bonus, 35, -25);
		bonusRoom = Build.Prefab(bonus.gameObject);
	}

	/// <summary>DatabaseManager and its five databases on the kept "DatabaseOfEverything" object.</summary>
	public static void Databases(GameObject database)
	{
		// This fails with a null reference if no object tagged Player_Instance_Data is loaded; the
		// weapon and relic databases get its PlayerInstanceData.
		PlayerInstanceData player = GameObject.FindGameObjectWithTag("Player_Instance_Data").GetComponent<PlayerInstanceData>();
		DatabaseManager manager = Build.Add<DatabaseManager>(database);

		manager.pickups = Build.Add<PickupDatabase>(database);
		manager.pickups.chanceOfNothing = 0;
		// Each entry is built through Make, so these values must match a non-public constructor's
		// parameters in order and type: a name, a type, a prefab made in BuildPrefabs and a
		// number.
		manager.pickups.possiblePickups = new[] {
			Make<PickupDatabase.Pickup>("Food", PickupDatabase.PickupType.Food, hpPickup, 2),
			Make<PickupDatabase.Pickup>("Drink", PickupDatabase.PickupType.Drink, jpPickup, 1),
			Make<PickupDatabase.Pickup>("Coin", PickupDatabase.PickupType.Coin, coinPickup, 2) };

		manager.consumables = Build.Add<ConsumableDatabase>(database);
		// There is one entry per BattleContent consumable, named after its prefab, and each is
		// given the same trailing value 1.
		manager.consumables.possibleConsumables = new List<ConsumableDatabase.ConsumableChoice>();
		foreach (GameObject c in BattleContent.consumables)
			manager.consumables.possibleConsumables.Add(Make<ConsumableDatabase.ConsumableChoice>(c.name, c, 1));

		manager.weapons = Build.Add<WeaponDatabase>(database);
		// A new list is built, so adding to or removing from the database's list leaves
		// BattleContent's collection as it was.
		manager.weapons.possibleWeapons = new List<GameObject>(BattleContent.weapons);
		manager.weapons.playerData = player;

		manager.relics = Build.Add<RelicDatabase>(database);
		manager.relics.possibleRelics = new List<GameObject>(BattleContent.relics);
		manager.relics.playerData = player;

		manager.boosters = Build.Add<BoosterDatabase>(database);
		manager.boosters.possibleBoosters = new List<GameObject> { booster };
	}

	/// <summary>An entry of a database list, made through its private constructor as the Inspector would fill it.</summary>
	public static T Make<T>(params object[] args)
	{
		// Without BindingFlags.Public only non-public constructors are searched, and the default
		// binder picks one whose parameters fit the argument types; if none fits, CreateInstance
		// throws MissingMethodException.
		return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, args, null);
	}

	/// <summary>Something the player faces and uses: layer 13, its tag, a tile-sized box, a blank sprite.</summary>
	static GameObject Thing(Transform parent, string name, string tag, float x, float y)
	{
		GameObject go = Build.Obj(name, parent, x, y, 0, tag, MapContent.FacedLayer);
		Build.Box(go);
		Build.Render(go);
		return go;
	}

	/// <summary>
	/// The prize child sits 5 units above its stand at z -1, nearer the camera that Scenes puts at
	/// z -300, so it draws over the stand; it has a renderer but no box, tag or layer.
	/// </summary>
	static GameObject Floating(GameObject stand, string name)
	{
		GameObject go = Build.Obj(name, stand.transform, 0, 5, -1);
		Build.Render(go);
		return go;
	}

	static GameObject NewPickup(string name, Pickup.StatToChange stat, int magnitude)
	{
		// This makes a root object at the origin tagged Pickup; the three pickups differ only in
		// name, stat and magnitude: 10 HP, 5 JP or 5 coins.
		GameObject go = Thing(null, name, "Pickup", 0, 0);
		Pickup p = Build.Add<Pickup>(go);
		p.statToAffect = stat;
		p.magnitude = magnitude;
		p.pickupPFX = sparkle;
		return go;
	}

	static GameObject NewChest()
	{
		GameObject go = Thing(null, "SmallChest", "SmallChest", 0, 0);
		SmallChest chest = Build.Add<SmallChest>(go);
		chest.sprite = Build.Sprite(go, "closed", "open");
		chest.openPFX = sparkle;
		return go;
	}

	/// <summary>
	/// Unlike the other helpers this returns the component, since the armory room stores its two
	/// stands as WeaponStand fields.
	/// </summary>
	static WeaponStand WeaponStandAt(Transform parent, float x, float y)
	{
		GameObject go = Thing(parent, "WeaponStand", "WeaponStand", x, y);
		WeaponStand stand = Build.Add<WeaponStand>(go);
		stand.sprite = Build.Sprite(go, "closed", "open");
		stand.openPFX = sparkle;
		stand.floatingWeapon = Floating(go, "FloatingWeapon");
		// The floating weapon bobs with magnitude 1 and speed 3; relic and booster prizes get no
		// bounce.
		WeaponStandBounce bounce = Build.Add<WeaponStandBounce>(stand.floatingWeapon);
		bounce.bounceMagnitude = 1f;
		bounce.bounceSpeed = 3f;
		return stand;
	}

	static GameObject RelicStandAt(Transform parent, float x, float y)
	{
		GameObject go = Thing(parent, "RelicStand", "RelicStand", x, y);
		RelicStand stand = Build.Add<RelicStand>(go);
		stand.sprite = Build.Sprite(go, "closed", "open");
		stand.openPFX = sparkle;
		stand.floatingRelic = Floating(go, "FloatingRelic");
		return go;
	}

	static GameObject BoosterStandAt(Transform parent, float x, float y)
	{
		GameObject go = Thing(parent, "BoosterStand", "BoosterStand", x, y);
		BoosterStand stand = Build.Add<BoosterStand>(go);
		stand.sprite = Build.Sprite(go, "closed", "open");
		stand.openPFX = sparkle;
		stand.floatingBooster = Floating(go, "FloatingBooster");
		return go;
	}

	static GameObject WellAt(Transform parent, float x, float y)
	{
		GameObject go = Thing(parent, "WishingWell", "WishingWell", x, y);
		WishingWell well = Build.Add<WishingWell>(go);
		well.coinsToWinRange = new Vector2(3, 5);
		well.coinPFX = sparkle;
		well.transformPFX = sparkle;
		// This refers to the finished booster stand prefab, so a well made before BuildPrefabs
		// builds that prefab would hold null.
		well.boosterStandObject = boosterStand;
		return go;
	}

	static GameObject FountainAt(Transform parent, float x, float y)
	{
		GameObject go = Thing(parent, "FairyFountain", "FairyFountain", x, y);
		FairyFountain fountain = Build.Add<FairyFountain>(go);
		fountain.hpRecoveryRange = new Vector2(10, 20);
		// The Fairies child carries a renderer and an empty ParticleSystem as the fountain's
		// passive effect; healing uses the shared sparkle, and HP recovery spans 10 to 20.
		fountain.passivePFX = Build.Obj("Fairies", go.transform, 0, 0, -1);
		Build.Render(fountain.passivePFX);
		fountain.passivePFX.AddComponent<ParticleSystem>();
		fountain.healingPFX = sparkle;
		return go;
	}

	static void RandomPickupAt(Transform parent, float x, float y)
	{
		RandomPickup random = Build.Add<RandomPickup>(Build.Obj("RandomPickup", parent, x, y));
		random.percentChanceForSmallChest = 50;
		random.smallChestObject = smallChest;
	}

	static ShopSign Sign(Transform room, float x)
	{
		// The sign text stands at y -35, one tile row below the contents row at -25, and ShopSign
		// points its costText at this same TextMesh.
		TextMesh text = Build.Text("ShopSign", room, x, -35);
		ShopSign sign = Build.Add<ShopSign>(text.gameObject);
		sign.costText = text;
		return sign;
	}
}

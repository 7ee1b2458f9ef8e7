/*
 * Runs the rooms' contents through typed commands on the live map, then samples the databases'
 * rolls directly. InRoom, Drop and At share one frame: the starting room's centre, with contents
 * on the row 25 below it. Use walks the player along the row above that row in 10-unit steps,
 * faces down and presses Select, so a test only names a thing's x offset. The later database tests
 * build bare components on a new GameObject and call the roll methods many times. Each test begins
 * with a new Play, which replaces the world the helpers search.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The things rooms hold, used from the map with typed commands; then the database rolls' rules.
/// </summary>
public class RoomTests
{
	/// <summary>The starting room's centre; the player starts on (5, 5) from it and its lower half is empty.</summary>
	static readonly Vector3 start = new Vector3(320, -240, 0);

	/// <summary>
	/// Looked up afresh on every read, so it always reflects the world of the current Play.
	/// </summary>
	static PlayerInstanceData Data { get { return Play.Find<PlayerInstanceData>(); } }
	static DumbWalkingCode Walker { get { return Play.Find<DumbWalkingCode>(); } }

	/// <summary>
	/// On the map with a room prefab joined over the starting room as RoomDataStorage joins rooms,
	/// the player two tiles down, in the row above the room's contents.
	/// </summary>
	static Play InRoom(GameObject roomPrefab)
	{
		// The default seed 1 and RealGame mode land on the overworld with the player in room 12.
		Play p = new Play().ToGauntlet();
		if (roomPrefab != null)
		{
			// Placed at the starting room's centre, so the prefab's contents line up with the
			// offsets the other helpers use.
			GameObject room = (GameObject)Object.Instantiate(roomPrefab, start, Quaternion.identity);
			room.GetComponent<RoomManager>().SetRegionDatabase(Play.Find<RegionBattleData>());
		}
		// The player starts at (5, 5) from the centre, so two steps of 10 bring it to (5, -15),
		// the row just above the contents at -25.
		return p.Type("down", "down");
	}

	/// <summary>Drops a prefab on the contents' row, as a monster's drop or the shop does.</summary>
	static T Drop<T>(GameObject prefab, float x) where T : Component
	{
		// x is measured from the room's centre; -25 puts the thing on the contents row.
		return ((GameObject)Object.Instantiate(prefab, start + new Vector3(x, -25), Quaternion.identity)).GetComponent<T>();
	}

	static T At<T>(float x) where T : Component
	{
		// Matches positions within 0.5 units of the spot, and returns null when nothing there
		// carries a T.
		return Engine.AllObjects().Where(go => (go.transform.position - start - new Vector3(x, -25)).magnitude < 0.5f)
			.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Walks along the row to the thing at x, faces it and presses Select.</summary>
	static void Use(Play p, float x)
	{
		// Steps are counted from the player's current offset: from x 5, a target at 15 gives 1
		// step right, and one at -35 gives -4 steps, four to the left.
		int steps = Mathf.RoundToInt((x - (Walker.transform.position.x - start.x)) / 10f);
		for (int i = 0; i < Mathf.Abs(steps); i++) p.Type(steps > 0 ? "right" : "left");
		p.Type("down", "select");
	}

	/// <summary>
	/// Reads the walker's private state field and compares it by name, such as "Locked" or
	/// "Mobile".
	/// </summary>
	static string State { get { return Build.Get(Walker, "state").ToString(); } }

	/// <summary>
	/// Each item gets its own icon material, so the Same checks on icons can tell the items apart.
	/// </summary>
	static List<GameObject> Items<T>(int count) where T : Items, new()
	{
		List<GameObject> items = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject go = Build.Obj("Carried" + i);
			Build.Add<T>(go).icon = Build.Mat("Carried" + i);
			items.Add(Build.Prefab(go));
		}
		return items;
	}

	[Theory]
	[InlineData(Pickup.StatToChange.HP, "HP 30/30 JP 8/10 coins 5")]
	[InlineData(Pickup.StatToChange.JP, "HP 25/30 JP 10/10 coins 5")]
	[InlineData(Pickup.StatToChange.Coins, "HP 25/30 JP 8/10 coins 10")]
	public void PickupChangesItsValueUpToTheMaxAndIsGone(Pickup.StatToChange stat, string panel)
	{
		// No extra room is added; the pickup is dropped into the starting room's empty lower half.
		Play p = InRoom(null);
		// From 30/30 HP and 10/10 JP this leaves 25/30 and 8/10, so each expected panel shows one
		// value changed and the other two untouched.
		Data.AddHP(-5, false);
		Data.AddJP(-2, false);
		GameObject prefab = stat == Pickup.StatToChange.HP ? RoomContents.hpPickup : stat == Pickup.StatToChange.JP ? RoomContents.jpPickup : RoomContents.coinPickup;
		Pickup pickup = Drop<Pickup>(prefab, 15);
		Use(p, 15);
		Assert.Contains(panel, p.host.Status());
		// Compared with == rather than Assert.Null, so that Unity's equality counts the destroyed
		// component as null.
		Assert.True(pickup == null);
		p.NoErrors();
	}

	[Fact]
	public void SmallChestGivesItsItemAndWithFiveCarriedThePickerKeepsTheChosenFive()
	{
		Play p = InRoom(null);
		SmallChest chest = Drop<SmallChest>(RoomContents.smallChest, 15);
		// itemWithin is read only after this short wait, once the chest has had time to run.
		p.Type("wait 0.1");
		GameObject item = (GameObject)Build.Get(chest, "itemWithin");
		Use(p, 15);
		// The player stays locked while the item-get sprite is shown; the one-second wait below
		// returns it to Mobile.
		Assert.Equal("Locked", State);
		Assert.True(Walker.itemGetSprite.renderer.enabled);
		Assert.Same(item.GetComponent<Consumable>().icon, Walker.itemGetSprite.renderer.sharedMaterial);
		Assert.Equal(new[] { item }, Data.consumables);
		p.Type("wait 1");
		Assert.Equal("Mobile", State);
		Assert.False(Walker.itemGetSprite.renderer.enabled);

		// With five consumables carried, the next chest opens the throwaway picker instead of
		// simply adding its item.
		List<GameObject> five = Items<Consumable>(5);
		Data.consumables = new List<GameObject>(five);
		chest = Drop<SmallChest>(RoomContents.smallChest, -15);
		p.Type("wait 0.1");
		item = (GameObject)Build.Get(chest, "itemWithin");
		Use(p, -15);
		ThrowawayGUI picker = Play.Find<ThrowawayGUI>();
		Assert.Equal(ThrowawayGUI.Mode.ItemMode, Build.Get(picker, "mode"));
		// Left wraps to the last slot, up and down swap the new one and the first carried, right moves on.
		p.Type("left");
		// Slots 0 to 4 hold the carried items, so 5 is the last slot.
		Assert.Equal(5, Build.Get(picker, "selection"));
		p.Type("up", "down", "right", "select", "wait 1");
		// The new item should end up in slot 1, with the other four carried items kept in order.
		five[1] = item;
		Assert.Equal(five, Data.consumables);
		Assert.Equal(ThrowawayGUI.Mode.Hidden, Build.Get(picker, "mode"));
		Assert.Equal("Mobile", State);
		p.NoErrors();
	}

	[Fact]
	public void ArmoryOffersTwoDifferingWeaponsAndTakingOneRemovesBoth()
	{
		Play p = InRoom(RoomContents.armoryRoom);
		GameObject left = (GameObject)Build.Get(At<WeaponStand>(-15), "weaponWithin");
		GameObject right = (GameObject)Build.Get(At<WeaponStand>(15), "weaponWithin");
		Assert.NotSame(left, right);
		Assert.DoesNotContain(left, Data.weapons);
		Assert.DoesNotContain(right, Data.weapons);
		Weapon a = left.GetComponent<Weapon>(), b = right.GetComponent<Weapon>();
		// At most one of the three tags is shared by the pair.
		Assert.True((a.targetTag == b.targetTag ? 1 : 0) + (a.costTag == b.costTag ? 1 : 0) + (a.conditionTag == b.conditionTag ? 1 : 0) <= 1);
		Use(p, 15);
		p.Type("wait 1");
		// The player holds two weapons, so the one taken becomes the third, at index 2.
		Assert.Equal(3, Data.weapons.Count);
		Assert.Same(right, Data.weapons[2]);
		Assert.True(At<WeaponStand>(-15).floatingWeapon == null && At<WeaponStand>(15).floatingWeapon == null);
		// Using the emptied stand adds nothing and leaves the player Mobile.
		Use(p, -15);
		Assert.Equal(3, Data.weapons.Count);
		Assert.Equal("Mobile", State);
		p.NoErrors();
	}

	[Fact]
	public void WeaponStandWithFourCarriedLetsThePickerSwapOne()
	{
		Play p = InRoom(RoomContents.freebieRoom);
		List<GameObject> four = Items<Weapon>(4);
		Data.weapons = new List<GameObject>(four);
		GameObject weapon = (GameObject)Build.Get(At<WeaponStand>(15), "weaponWithin");
		Use(p, 15);
		Assert.Equal(ThrowawayGUI.Mode.WeaponMode, Build.Get(Play.Find<ThrowawayGUI>(), "mode"));
		// Right then Select puts the stand's weapon in place of the first carried weapon.
		p.Type("right", "select", "wait 1");
		four[0] = weapon;
		Assert.Equal(four, Data.weapons);
		Assert.Equal("Mobile", State);
		p.NoErrors();
	}

	[Fact]
	public void ALoneStandSetUpBeforeItsStartGivesThatWeapon()
	{
		Play p = InRoom(null);
		GameObject chosen = Items<Weapon>(1)[0];
		// SetupLoneWeapon is called straight after Instantiate, before the stand's own start runs.
		Drop<WeaponStand>(RoomContents.weaponStand, 15).SetupLoneWeapon(chosen);
		Use(p, 15);
		p.Type("wait 1");
		Assert.Same(chosen, Data.weapons[2]);
		p.NoErrors();
	}

	[Fact]
	public void RelicJoinsTheMenuAndBoosterRaisesStats()
	{
		Play p = InRoom(null);
		RelicStand relicStand = Drop<RelicStand>(RoomContents.relicStand, 15);
		Drop<BoosterStand>(RoomContents.boosterStand, -15);
		p.Type("wait 0.1");
		GameObject relic = (GameObject)Build.Get(relicStand, "relicWithin");
		Use(p, 15);
		p.Type("wait 1");
		Assert.Equal(new[] { relic }, Data.relics);
		MapMenuGUI menu = Play.Find<MapMenuGUI>();
		Assert.Same(relic.GetComponent<Relic>().icon, menu.relicObjects[0].renderer.sharedMaterial);
		Use(p, -15);
		p.Type("wait 1");
		// The booster raises max HP from 30 to 35 and leaves HP at 30.
		Assert.Equal(35, Data.maxHp);
		Assert.Equal("3", menu.AttackStatText.text);
		Assert.Contains("HP 30/35", p.host.Status());
		// A second use of the same booster changes nothing.
		Use(p, -15);
		p.Type("wait 1");
		Assert.Equal(35, Data.maxHp);
		p.NoErrors();
	}

	[Fact]
	public void ShopSellsForCoinsAndNothingHappensWithTooFew()
	{
		Play p = InRoom(RoomContents.shopRoom);
		// The shop's three price labels are the only visible texts that start with a digit.
		Assert.Equal(new[] { "3", "5", "10" }, GameHost.VisibleTexts().Where(t => char.IsDigit(t[0])));
		Assert.True(At<BoosterStand>(15) != null || At<RelicStand>(15) != null || At<WeaponStand>(15) != null);
		Pickup pickup = At<Pickup>(-35);
		Assert.NotEqual(Pickup.StatToChange.Coins, pickup.statToAffect);
		Use(p, -35);
		Assert.True(pickup == null);
		// The pickup costs 3 of the starting 5 coins; the next item costs more than the 2 left, so
		// nothing changes.
		Assert.Equal(2, Data.coins);
		Use(p, -15);
		Assert.Equal(2, Data.coins);
		Assert.Empty(Data.consumables);
		Assert.Equal("Mobile", State);
		p.NoErrors();
	}

	[Fact]
	public void WishingWellTakesCoinsThenTurnsIntoABoosterStandAndFountainHealsOnce()
	{
		Play p = InRoom(RoomContents.bonusRoom);
		WishingWell well = At<WishingWell>(15);
		int cost = (int)Build.Get(well, "coinCost");
		for (int i = 1; i <= cost; i++)
		{
			Use(p, 15);
			// Each use takes one coin, so the well's cost can be at most the starting 5 coins.
			Assert.Equal(5 - i, Data.coins);
		}
		p.Type("wait 1");
		Assert.True(well == null);
		Assert.NotNull(At<BoosterStand>(15));

		// HP falls from 30 to 5, so the fountain's single heal should give exactly 5 + hpRecovery.
		Data.AddHP(-25, false);
		int heal = (int)Build.Get(At<FairyFountain>(35), "hpRecovery");
		Use(p, 35);
		p.Type("wait 4");
		Assert.Equal(5 + heal, Data.hp);
		Assert.Equal("Mobile", State);
		Use(p, 35);
		p.Type("wait 4");
		Assert.Equal(5 + heal, Data.hp);
		p.NoErrors();
	}

	[Fact]
	public void FreebieAndBonusRoomsOnTheFloorHoldARolledDropAndTheirStandsOrWell()
	{
		new Play(3).ToGauntlet();
		FreebieRoom[] rooms = Engine.AllObjects().Select(go => go.GetComponent<FreebieRoom>()).Where(r => r != null).ToArray();
		Assert.Contains(rooms, r => r.name.StartsWith("FreebieRoom"));
		Assert.Contains(rooms, r => r.name.StartsWith("BonusRoom"));
		// The floor's rolled drops are already in place, and no RandomPickup object is left.
		Assert.Null(Play.Find<RandomPickup>());
		foreach (FreebieRoom room in rooms)
		{
			// Both room kinds keep their drop on the spot at (-35, -25) from the room's centre.
			Vector3 spot = room.transform.position + new Vector3(-35, -25);
			Assert.Single(Engine.AllObjects(), go => (go.GetComponent<Pickup>() != null || go.GetComponent<SmallChest>() != null)
				&& (go.transform.position - spot).magnitude < 0.5f);
			if (room.name.StartsWith("BonusRoom"))
			{
				Assert.Single(room.GetComponentsInChildren<WishingWell>());
				continue;
			}
			WeaponStand stand = room.GetComponentsInChildren<WeaponStand>()[0];
			Assert.Same(((GameObject)Build.Get(stand, "weaponWithin")).GetComponent<Weapon>().icon, stand.floatingWeapon.renderer.sharedMaterial);
		}
	}

	/// <summary>
	/// Weights are nothing, food, drink, coin for the pickup rolls (the shop's leaves out nothing and
	/// coins), and three consumables' weights after a 0 for the consumable roll.
	/// </summary>
	[Theory]
	[InlineData("pickup", new[] { 1, 2, 0, 1 }, new[] { 1, 2, 0, 1 })]
	[InlineData("shop", new[] { 1, 2, 1, 5 }, new[] { 0, 2, 1, 0 })]
	[InlineData("consumable", new[] { 0, 1, 3, 0 }, new[] { 0, 1, 3, 0 })]
	public void DrawsFollowTheWeights(string roll, int[] weights, int[] shares)
	{
		// Starts a fresh host (seed 7) before the databases are built on their own object.
		new Play(7);
		GameObject[] things = Items<Consumable>(3).ToArray();
		GameObject go = new GameObject("Database");
		PickupDatabase pickups = go.AddComponent<PickupDatabase>();
		pickups.chanceOfNothing = weights[0];
		pickups.possiblePickups = new PickupDatabase.Pickup[3];
		ConsumableDatabase consumables = go.AddComponent<ConsumableDatabase>();
		consumables.possibleConsumables = new List<ConsumableDatabase.ConsumableChoice>();
		for (int i = 0; i < 3; i++)
		{
			// Weight i + 1 goes to type i, with types cast in order from 0, while weights[0] is
			// the chance of nothing.
			pickups.possiblePickups[i] = RoomContents.Make<PickupDatabase.Pickup>("P" + i, (PickupDatabase.PickupType)i, things[i], weights[i + 1]);
			consumables.possibleConsumables.Add(RoomContents.Make<ConsumableDatabase.ConsumableChoice>("C" + i, things[i], weights[i + 1]));
		}
		int[] counts = new int[4];
		const int draws = 4000;
		for (int n = 0; n < draws; n++)
		{
			GameObject drawn = roll == "pickup" ? pickups.RollForNewPickup() : roll == "shop" ? pickups.RollForNewShopPickup() : consumables.RollForNewConsumable();
			// A null draw gives IndexOf -1 and is counted in slot 0; a draw of things[1] is
			// counted in slot 2.
			counts[System.Array.IndexOf(things, drawn) + 1]++;
		}
		for (int i = 0; i < 4; i++)
		{
			// With the shop's shares {0, 2, 1, 0}, food should come near 2/3 and drink near 1/3 of
			// 4000 draws, within 0.03.
			float expected = shares[i] / (float)shares.Sum();
			Assert.InRange(counts[i] / (float)draws, expected - 0.03f, expected + 0.03f);
			// An outcome with no share must never be drawn at all.
			if (shares[i] == 0) Assert.Equal(0, counts[i]);
		}
	}

	/// <summary>Four on offer, the first owned: three draws give the other three, then a seen one again, never the owned one.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void UniqueRollsSkipWhatIsOwnedThenWhatWasSeen(bool weapons)
	{
		new Play(5);
		GameObject go = new GameObject("Database");
		PlayerInstanceData player = go.AddComponent<PlayerInstanceData>();
		WeaponDatabase weaponDb = go.AddComponent<WeaponDatabase>();
		RelicDatabase relicDb = go.AddComponent<RelicDatabase>();
		weaponDb.playerData = relicDb.playerData = player;
		List<GameObject> offer = weapons ? Items<Weapon>(4) : Items<Relic>(4);
		weaponDb.possibleWeapons = relicDb.possibleRelics = offer;
		// The same first item is owned in both lists, so the weapon and relic cases start alike.
		player.weapons = new List<GameObject> { offer[0] };
		player.relics = new List<GameObject> { offer[0] };
		for (int round = 0; round < 20; round++)
		{
			List<GameObject> drawn = new List<GameObject>();
			for (int i = 0; i < 4; i++) drawn.Add(weapons ? weaponDb.RollForUniqueWeaponAtCompleteRandom() : relicDb.RollForUniqueRelicAtCompleteRandom());
			Assert.Equal(offer.Skip(1), drawn.Take(3).OrderBy(o => offer.IndexOf(o)));
			Assert.NotSame(offer[0], drawn[3]);
			// Only the weapon database was drawn from in the weapon case, so it reports drawn[0]
			// as seen only then.
			Assert.Equal(weapons, weaponDb.CheckIfWeaponHasBeenSeen(drawn[0]));
			Assert.False(weapons ? weaponDb.CheckIfWeaponHasBeenSeen(offer[0]) : relicDb.CheckIfRelicHasBeenSeen(offer[0]));
			// New databases each round start with no seen list; the old components stay on go but
			// are not used again.
			weaponDb = go.AddComponent<WeaponDatabase>();
			relicDb = go.AddComponent<RelicDatabase>();
			weaponDb.playerData = relicDb.playerData = player;
			weaponDb.possibleWeapons = relicDb.possibleRelics = offer;
		}
	}

	/// <summary>
	/// Weapon 0 is owned; 1 and 2 share target and cost; 3 shares one tag with 1 and none with 2. The
	/// armory pairs 3 with 1 or 2 and never 1 with 2, unless 3 is not on offer.
	/// </summary>
	[Theory]
	[InlineData(4, new[] { 13, 23 })]
	[InlineData(3, new[] { 12 })]
	public void ArmoryPairsDifferInTagsAndAreMarkedSeen(int onOffer, int[] pairs)
	{
		new Play(9);
		List<GameObject> offer = Items<Weapon>(onOffer);
		Weapon[] w = offer.Select(o => o.GetComponent<Weapon>()).ToArray();
		// Weapons 1 and 2 now differ only in their condition tag.
		w[1].conditionTag = Weapon.ConditionTag.None;
		w[2].conditionTag = Weapon.ConditionTag.Poison;
		if (onOffer > 3)
		{
			w[3].targetTag = Weapon.TargetTag.AllEnemies;
			w[3].costTag = Weapon.CostTag.JP;
		}
		GameObject go = new GameObject("Database");
		PlayerInstanceData player = go.AddComponent<PlayerInstanceData>();
		player.weapons = new List<GameObject> { offer[0] };
		ArmoryRoom room = ((GameObject)Object.Instantiate(RoomContents.armoryRoom)).GetComponent<ArmoryRoom>();
		for (int n = 0; n < 50; n++)
		{
			WeaponDatabase db = go.AddComponent<WeaponDatabase>();
			db.possibleWeapons = offer;
			db.playerData = player;
			db.RollForArmoryWeapons(room);
			GameObject[] pair = { (GameObject)Build.Get(room.weaponStand1, "weaponWithin"), (GameObject)Build.Get(room.weaponStand2, "weaponWithin") };
			int[] index = pair.Select(o => offer.IndexOf(o)).OrderBy(i => i).ToArray();
			// A pair is encoded as lower index times 10 plus higher, so 13 means weapons 1 and 3.
			Assert.Contains(index[0] * 10 + index[1], pairs);
			Assert.True(db.CheckIfWeaponHasBeenSeen(pair[0]) && db.CheckIfWeaponHasBeenSeen(pair[1]));
		}
	}

	/// <summary>A lowered max takes the value down with it.</summary>
	[Fact]
	public void PlayerValuesStayInRange()
	{
		Play p = new Play().ToGauntlet();
		// Lowering max HP from 30 to 20 brings HP down to 20, and coins stay at 5.
		Data.AddMaxHP(-10);
		Assert.Equal(new[] { 20, 20, 5 }, new[] { Data.hp, Data.maxHp, Data.coins });
		Assert.Contains("HP 20/20 JP 10/10 coins 5", p.host.Status());
	}
}

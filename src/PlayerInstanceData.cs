using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's run, kept through level loads: stats, coins and the weapon, relic and consumable
/// prefabs carried. It hands them to the battle's main character and takes the results back, and
/// keeps the map GUIs on the "MapCamera" object current whenever they exist.
/// </summary>
public class PlayerInstanceData : MonoBehaviour {
	public int hp;
	public int maxHp;
	public int jp;
	public int maxJp;
	public int atk;
	public int def;
	public int prep;
	public int speed; // Bonus on top of the ally's base speed.
	public int impulse;
	public int coins;

	public List<GameObject> weapons = new List<GameObject>(); // Weapon prefabs, at most 4; slots 0 and 1 must be filled.
	public List<GameObject> relics = new List<GameObject>(); // Relic prefabs.
	public List<GameObject> consumables = new List<GameObject>(); // Consumable prefabs, at most 5.

	public Material characterSprite;
	public Material characterFaceIcon;
	public string characterName;

	const int maxWeapons = 4;
	const int maxConsumables = 5;
	// Relic and booster stands set their open flag back to false right after handing the thing
	// over, so stands and chests are resolved a moment later, while the player holds the thing
	// above their head.
	const float resolveDelay = 1f;

	GameObject pendingWeapon;
	GameObject pendingConsumable;
	WeaponStand pendingWeaponStand;
	RelicStand pendingRelicStand;
	BoosterStand pendingBoosterStand;
	SmallChest pendingChest;

	MapMenuGUI filledMenu; // The menu already filled and enabled; a new overworld brings a new one.

	public void AddCoins (int amount, bool popup) {
		coins += amount;
		UpdateMapGuis(popup);
	}

	public void AddHP (int amount, bool popup) {
		hp = Mathf.Min(hp + amount, maxHp);
		UpdateMapGuis(popup);
	}

	public void AddJP (int amount, bool popup) {
		jp = Mathf.Min(jp + amount, maxJp);
		UpdateMapGuis(popup);
	}

	public void AddMaxHP (int amount) {
		maxHp += amount;
		hp = Mathf.Min(hp, maxHp);
		UpdateMapGuis(false);
	}

	public void AddMaxJP (int amount) {
		maxJp += amount;
		jp = Mathf.Min(jp, maxJp);
		UpdateMapGuis(false);
	}

	public void AddAttack (int amount) {
		atk += amount;
		UpdateMapGuis(false);
	}

	public void AddDefense (int amount) {
		def += amount;
		UpdateMapGuis(false);
	}

	public void AddPrep (int amount) {
		prep += amount;
		UpdateMapGuis(false);
	}

	public void AddSpeed (int amount) {
		speed += amount;
		UpdateMapGuis(false);
	}

	/// <summary>
	/// With four weapons carried the player picks one to throw away first; the stand is resolved
	/// after that.
	/// </summary>
	public void HandleNewWeapon (GameObject newWeapon, WeaponStand stand) {
		pendingWeaponStand = stand;
		if (weapons.Count < maxWeapons) {
			weapons.Add(newWeapon);
			UpdateMapGuis(false);
			Announce(newWeapon.GetComponent<Weapon>());
			Invoke("ResolvePending", resolveDelay);
			return;
		}
		pendingWeapon = newWeapon;
		ThrowawayGUI throwaway = FindThrowawayGui();
		List<Weapon> carried = new List<Weapon>();
		foreach (GameObject w in weapons) {
			carried.Add(w.GetComponent<Weapon>());
		}
		throwaway.ShowWeaponMode(carried, newWeapon.GetComponent<Weapon>());
	}

	public void HandleNewConsumable (GameObject newConsumable, SmallChest chest) {
		pendingChest = chest;
		if (consumables.Count < maxConsumables) {
			consumables.Add(newConsumable);
			UpdateMapGuis(false);
			Announce(newConsumable.GetComponent<Consumable>());
			Invoke("ResolvePending", resolveDelay);
			return;
		}
		pendingConsumable = newConsumable;
		FindThrowawayGui().ShowItemMode(consumables, newConsumable);
	}

	public void HandleNewRelic (GameObject newRelic, RelicStand stand) {
		relics.Add(newRelic);
		UpdateMapGuis(false);
		Announce(newRelic.GetComponent<Relic>());
		pendingRelicStand = stand;
		Invoke("ResolvePending", resolveDelay);
	}

	public void HandleNewBooster (GameObject newBooster, BoosterStand stand) {
		Booster booster = newBooster.GetComponent<Booster>();
		booster.ConsumeBooster(this);
		Announce(booster);
		pendingBoosterStand = stand;
		Invoke("ResolvePending", resolveDelay);
	}

	/// <summary>
	/// Index 0-3 throws away that carried weapon and puts the new one in its slot; 4 throws away
	/// the new one. announce names the new weapon in the banner when it is kept.
	/// </summary>
	public void ThrowawayWeaponNumber (int index, bool announce) {
		if (index < maxWeapons) {
			weapons[index] = pendingWeapon;
			if (announce) {
				Announce(pendingWeapon.GetComponent<Weapon>());
			}
		}
		pendingWeapon = null;
		UpdateMapGuis(false);
		Invoke("ResolvePending", resolveDelay);
	}

	/// <summary>
	/// Index 0-4 throws away that carried consumable and puts the new one in its place; 5 throws
	/// away the new one.
	/// </summary>
	public void ThrowawayItemNumber (int index, bool announce) {
		if (index < maxConsumables) {
			consumables[index] = pendingConsumable;
			if (announce) {
				Announce(pendingConsumable.GetComponent<Consumable>());
			}
		}
		pendingConsumable = null;
		UpdateMapGuis(false);
		Invoke("ResolvePending", resolveDelay);
	}

	void ResolvePending () {
		if (pendingWeaponStand != null) {
			pendingWeaponStand.WeaponResolved();
		}
		if (pendingRelicStand != null) {
			pendingRelicStand.RelicResolved();
		}
		if (pendingBoosterStand != null) {
			pendingBoosterStand.BoosterResolved();
		}
		if (pendingChest != null) {
			pendingChest.ItemResolved();
		}
		pendingWeaponStand = null;
		pendingRelicStand = null;
		pendingBoosterStand = null;
		pendingChest = null;
	}

	/// <summary>
	/// Asked by the map player in its Start, so the map GUIs are filled and the menu enabled here.
	/// </summary>
	public Material ReturnCharacterSprite () {
		UpdateMapGuis(false);
		return characterSprite;
	}

	public void RecieveMainCharacter (Ally mainCharacter) {
		mainCharacter.SetMainCharacterStatus(hp, maxHp, jp, maxJp, prep, speed, impulse, coins, atk, def, characterSprite);
		GameObject[] attacks = new GameObject[maxWeapons];
		for (int i = 0; i < maxWeapons && i < weapons.Count; i++) {
			attacks[i] = weapons[i].GetComponent<Weapon>().ReturnAttackObject();
		}
		mainCharacter.SetMainCharacterWeapons(attacks[0], attacks[1], attacks[2], attacks[3]);
		mainCharacter.SetMainCharacterRelics(relics);
		// A copy, since the ally removes used consumables from the list it is given.
		mainCharacter.SetMainCharacterConsumables(new List<GameObject>(consumables));
	}

	public void RecievePlayerStats (int newHp, int newMaxHp, int newJp, int newMaxJp, int newCoins, int newImpulse, int newAtk, int newDef, List<GameObject> newConsumables) {
		hp = newHp;
		maxHp = newMaxHp;
		jp = newJp;
		maxJp = newMaxJp;
		coins = newCoins;
		impulse = newImpulse;
		atk = newAtk;
		def = newDef;
		consumables = newConsumables;
		UpdateMapGuis(false);
	}

	/// <summary>
	/// Refreshes the stats panel and the map menu if the overworld's "MapCamera" is there. The
	/// first time a menu is found it is also enabled, so the player can open it.
	/// </summary>
	void UpdateMapGuis (bool popup) {
		GameObject mapCamera = GameObject.FindGameObjectWithTag("MapCamera");
		if (mapCamera == null) {
			return;
		}
		mapCamera.GetComponent<MapStatsGUI>().UpdateStats(hp, maxHp, jp, maxJp, coins);
		MapMenuGUI menuGui = mapCamera.GetComponent<MapMenuGUI>();
		menuGui.NewCharacter(characterFaceIcon, characterName);
		menuGui.NewStatText(atk, def, prep, speed);
		for (int i = 0; i < maxWeapons; i++) {
			if (i < weapons.Count) {
				Weapon w = weapons[i].GetComponent<Weapon>();
				menuGui.NewWeapon(i + 1, w.icon, w.itemName, w.itemDescription);
			} else {
				menuGui.NullWeapon(i + 1);
			}
		}
		for (int i = 0; i < maxConsumables; i++) {
			if (i < consumables.Count) {
				Consumable c = consumables[i].GetComponent<Consumable>();
				menuGui.NewItem(i + 1, c.icon, c.itemName, c.itemDescription);
			} else {
				menuGui.NullItem(i + 1);
			}
		}
		Relic[] carriedRelics = new Relic[relics.Count];
		for (int i = 0; i < relics.Count; i++) {
			carriedRelics[i] = relics[i].GetComponent<Relic>();
		}
		menuGui.ReformRelics(carriedRelics);
		if (menuGui != filledMenu) {
			filledMenu = menuGui;
			menuGui.EnableMenuGui();
		}
		if (popup) {
			GameObject.FindGameObjectWithTag("Player").GetComponent<DumbWalkingCode>().AutoPopupGUI();
		}
	}

	/// <summary>
	/// The overworld's picker, pointed back at this run since it is built in a later scene.
	/// </summary>
	ThrowawayGUI FindThrowawayGui () {
		ThrowawayGUI[] found = FindObjectsOfType(typeof(ThrowawayGUI)) as ThrowawayGUI[];
		found[0].playerData = this;
		return found[0];
	}

	/// <summary>
	/// Names a newly got thing on the overworld's banner.
	/// </summary>
	void Announce (Items item) {
		AnnouncementGUI[] found = FindObjectsOfType(typeof(AnnouncementGUI)) as AnnouncementGUI[];
		if (item != null) {
			found[0].SlideInNewAnnouncement(newTopText: item.itemName, newBottomText: item.itemDescription);
		}
	}
}

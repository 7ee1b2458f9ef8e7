using UnityEngine;

public class WeaponStand : NPC {
	public bool partOfArmoryRoom;
	public GameObject openPFX;
	public SpriteAnimationManager sprite;
	public GameObject floatingWeapon;
	
	private ArmoryRoom armory;
	private DatabaseManager omniDatabase;
	private bool open;

	private GameObject weaponWithin;
	private DumbWalkingCode playerWhoIsLocked;
	
	//Shop Mode Variables
	private bool inShop = false;
	private int shopCost = 0;

	// Use this for initialization
	public void Start () {
		if (sprite != null) {
			sprite.Play ("closed", 0);
		}

		// Armory stands get their weapon from SetupArmoryStand, and a lone stand keeps one passed in
		// through SetupLoneWeapon before Start; only an empty lone stand draws one here.
		if (partOfArmoryRoom == false && weaponWithin == null) {
			omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();
			weaponWithin = omniDatabase.DrawWeapon();
			floatingWeapon.renderer.material = weaponWithin.GetComponent<Weapon>().icon;
		} 
	}

	/// <summary>
	/// Gives the weapon to the player; the player data calls WeaponResolved later to unlock them.
	/// </summary>
	public void GetWeapon(DumbWalkingCode thePlayer) {
		//Lock player
		thePlayer.Lock();
		//Play an animation of being open
		if (sprite != null) {
			sprite.Play ("open", 0);
		}
		//Give the player this weapon
		playerWhoIsLocked = thePlayer;
		playerWhoIsLocked.HoldItemAboveHead(weaponWithin.GetComponent<Weapon>().icon);
		thePlayer.ReturnPlayerData().HandleNewWeapon(weaponWithin, this);
		//Clean house
		if (partOfArmoryRoom == true) {
			armory.RemoveBothWeapons();
		} else {
			RemoveThisWeapon();
		}
	}

	public void SetupArmoryStand(GameObject newWep, ArmoryRoom ownerRoom) {	
		// Also marks the stand so Start skips its own draw.
		partOfArmoryRoom = true;
		armory = ownerRoom;
		weaponWithin = newWep;
		floatingWeapon.renderer.material = weaponWithin.GetComponent<Weapon>().icon;
	}

	public void SetupLoneWeapon(GameObject newWep) {
		weaponWithin = newWep;
		floatingWeapon.renderer.material = weaponWithin.GetComponent<Weapon>().icon;
	}

	public override void OnInteract(DumbWalkingCode thePlayer) {
		if (open == false) {
			if (inShop == false) {
				GetWeapon(thePlayer);
			} else {
				// Coins are deducted only when the balance covers shopCost.
				if (thePlayer.ReturnPlayerData().coins >= shopCost) {
					thePlayer.ReturnPlayerData().AddCoins(-1 * shopCost, false);
					GetWeapon(thePlayer);
				}
			}
		}
	}

	public void DestroyFloatingSprite() {
		//Remove Displayed Weapon
		Destroy (floatingWeapon);
	}

	public void WeaponResolved() {
		//Open the gate
		open = true;
		
		//Give the player their controls back
		playerWhoIsLocked.Unlock();
		playerWhoIsLocked.StopHoldingItemAboveHead();

		DestroyFloatingSprite ();
	}

	public void RemoveThisWeapon() {
		DestroyFloatingSprite ();
		//Remove save data
		open = true;

		if (openPFX != null) {
			Instantiate(openPFX, transform.position, Quaternion.identity);
		}
	}

	public void ActivateShopMode(int newCost) {
		shopCost = newCost;
		inShop = true;
	}
}

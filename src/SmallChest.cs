using UnityEngine;

/// <summary>
/// Closed chest that sells or gives one consumable drawn at Start.
/// </summary>
public class SmallChest : NPC {
	public SpriteAnimationManager sprite;
	public GameObject openPFX;

	private DatabaseManager omniDatabase;
	private bool open;

	private GameObject itemWithin;
	private DumbWalkingCode playerWhoIsLocked;

	//Shop Mode Variables
	private bool inShop = false;
	private int shopCost = 0;

	// Use this for initialization
	public void Start () {
		//Play an animation of being closed
		if (sprite != null) {
			sprite.Play ("closed", 0);
		}
		//Instead of waiting for player interation to draw the item within
		//We want to draw the item within right away, incase we don't open it
		//And we want to display the contents as an icon
		omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();
		// Drawn at Start rather than on opening, so the contents exist even if the chest is never
		// opened.
		itemWithin = omniDatabase.DrawConsumable();
	}

	public void GetItem(DumbWalkingCode thePlayer) {
		//Lock player
		thePlayer.Lock();
		//Play an animation of being open
		if (sprite != null) {
			sprite.Play ("open", 0);
		}
		//Pfx
		if (openPFX != null) {
			Instantiate(openPFX, transform.position, Quaternion.identity);
		}

		playerWhoIsLocked = thePlayer;
		//Give the player this item
		playerWhoIsLocked.HoldItemAboveHead(itemWithin.GetComponent<Consumable>().icon);
		// The player data later calls back ItemResolved on this chest to unlock the player.
		thePlayer.ReturnPlayerData().HandleNewConsumable(itemWithin, this);
	}

	public override void OnInteract(DumbWalkingCode thePlayer) {
		if (open == false) {
			if (inShop == false) {
				GetItem(thePlayer);
			} else {
				// The cost is deducted before GetItem; a player short of coins gets nothing.
				if (thePlayer.ReturnPlayerData().coins >= shopCost) {
					thePlayer.ReturnPlayerData().AddCoins(-1 * shopCost, false);
					GetItem(thePlayer);
				}
			}
		}
	}

	public void ActivateShopMode(int newCost) {
		shopCost = newCost;
		inShop = true;
	}

	/// <summary>
	/// Setting open stops further interactions; only valid after GetItem stored the player.
	/// </summary>
	public void ItemResolved() {
		//Open the gate
		open = true;

		//Give the player their controls back
		playerWhoIsLocked.Unlock();
		playerWhoIsLocked.StopHoldingItemAboveHead();
	}
}

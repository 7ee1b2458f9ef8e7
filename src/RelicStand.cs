/*
 * Stand showing one relic on a floating sprite. Start draws a relic from the database unless
 * SetupRelicStand already set one. Interaction, after paying shopCost in shop mode, locks the
 * player, holds the relic overhead, hands it to the player data and removes the floating sprite;
 * RelicResolved later unlocks the player.
 */
using UnityEngine;

public class RelicStand : NPC {
	public GameObject openPFX;
	public SpriteAnimationManager sprite;
	public GameObject floatingRelic;

	private DatabaseManager omniDatabase;
	private bool open;

	private GameObject relicWithin;
	private DumbWalkingCode playerWhoIsLocked;

	//Shop Mode Variables
	private bool inShop = false;
	private int shopCost = 0;

	// Use this for initialization
	public void Start () {
		if (sprite != null) {
			sprite.Play ("closed", 0);
		}

		// SetupRelicStand called before Start fills relicWithin, so the database draw is skipped.
		if (relicWithin == null) {
			omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();
			relicWithin = omniDatabase.DrawRelic();
			floatingRelic.renderer.material = relicWithin.GetComponent<Relic>().icon;
		}
	}

	public void GetRelic(DumbWalkingCode thePlayer) {
		//Lock player
		thePlayer.Lock();
		//Play an animation of being open
		if (sprite != null) {
			sprite.Play ("open", 0);
		}
		//Give the player this relic
		playerWhoIsLocked = thePlayer;
		// Saved so RelicResolved can unlock this player afterwards.
		playerWhoIsLocked.HoldItemAboveHead(relicWithin.GetComponent<Relic>().icon);
		thePlayer.ReturnPlayerData().HandleNewRelic(relicWithin, this);
		//Clean house
		RemoveThisRelic();
	}

	public void SetupRelicStand(GameObject newRelic) {
		relicWithin = newRelic;
		floatingRelic.renderer.material = relicWithin.GetComponent<Relic>().icon;
	}

	public override void OnInteract(DumbWalkingCode thePlayer) {
		if (open == false) {
			if (inShop == false) {
				GetRelic(thePlayer);
			} else {
				// With too few coins nothing is charged and nothing is given.
				if (thePlayer.ReturnPlayerData().coins >= shopCost) {
					thePlayer.ReturnPlayerData().AddCoins(-1 * shopCost, false);
					GetRelic(thePlayer);
				}
			}
		}
	}

	public void DestroyFloatingSprite() {
		//Remove Displayed Relic
		Destroy (floatingRelic);
	}

	public void RelicResolved() {
		//Open the gate
		open = true;

		//Give the player their controls back
		playerWhoIsLocked.Unlock();
		playerWhoIsLocked.StopHoldingItemAboveHead();

		DestroyFloatingSprite ();
	}

	public void RemoveThisRelic() {
		DestroyFloatingSprite ();
		//Remove save data
		open = false;

		if (openPFX != null) {
			Instantiate(openPFX, transform.position, Quaternion.identity);
		}
	}

	public void ActivateShopMode(int newCost) {
		// From here on, OnInteract charges newCost before giving the relic; a cost of 0 still
		// passes through the coin check.
		shopCost = newCost;
		inShop = true;
	}
}

/*
 * Holds one booster, shown as a floating icon, and gives it to the player who interacts: free by
 * default, or for a coin price once ActivateShopMode is called. Interacting locks the player,
 * plays the open animation, raises the icon above the player's head and passes the booster and
 * this stand to the player's data. BoosterResolved must come after that, because it unlocks the
 * player saved in GetBooster, marks the stand used and removes the icon.
 */
using UnityEngine;

public class BoosterStand : NPC {

	public GameObject openPFX;
	public SpriteAnimationManager sprite;
	public GameObject floatingBooster;

	private DatabaseManager omniDatabase;
	private bool open = false;
	private GameObject boosterWithin;
	private DumbWalkingCode playerWhoIsLocked;

    //For Shops
    private int shopCost;
    private bool inShop = false;

	// Use this for initialization
	public void Start () {
		if (sprite != null) {
			sprite.Play("closed", 0);
		}
		// A booster set by SetupBoosterStand before Start is kept; otherwise one is drawn from the
		// object tagged DatabaseOfEverything.
		if (boosterWithin == null) {
			omniDatabase = GameObject.FindGameObjectWithTag("DatabaseOfEverything").GetComponent<DatabaseManager>();
			boosterWithin = omniDatabase.DrawBooster();
			floatingBooster.renderer.material = boosterWithin.GetComponent<Booster>().icon;
		}
	}

	public void GetBooster(DumbWalkingCode thePlayer){
		thePlayer.Lock ();
		if (sprite != null) {
			sprite.Play("open", 0);
		}
		playerWhoIsLocked = thePlayer;
		playerWhoIsLocked.HoldItemAboveHead(boosterWithin.GetComponent<Booster>().icon);
		thePlayer.ReturnPlayerData ().HandleNewBooster (boosterWithin, this);
		RemoveThisBooster ();
	}

	public void SetupBoosterStand(GameObject newBooster){
		boosterWithin = newBooster;
		floatingBooster.renderer.material = boosterWithin.GetComponent<Booster> ().icon;
	}

	public override void OnInteract(DumbWalkingCode thePlayer){
		if(open == false){
			if(inShop == false){
				GetBooster(thePlayer);
			}
			else{
				// With too few coins nothing happens: the player is neither charged nor locked.
				if(thePlayer.ReturnPlayerData().coins >= shopCost){
					thePlayer.ReturnPlayerData().AddCoins(-1 * shopCost, false);
					GetBooster(thePlayer);
				}
			}
		}
	}

	public void DestroyFloatingSprite(){
		Destroy (floatingBooster);
	}

	public void BoosterResolved(){
		// Setting open makes every later OnInteract call do nothing.
		open = true;
		playerWhoIsLocked.Unlock ();
		playerWhoIsLocked.StopHoldingItemAboveHead ();
		DestroyFloatingSprite ();
	}

	public void RemoveThisBooster(){
		DestroyFloatingSprite ();
		open = false;
		if (openPFX != null) {
			Instantiate(openPFX, transform.position, Quaternion.identity);
		}
	}

    public void ActivateShopMode(int newCost)
    {
        shopCost = newCost;
        inShop = true;
    }
}

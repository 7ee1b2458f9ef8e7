using UnityEngine;

public class WishingWell : NPC {
	public Vector2 coinsToWinRange;

	public GameObject coinPFX;
	public GameObject transformPFX;
	public float transformDelay = 1.0f;
	public GameObject boosterStandObject;
	
	private bool open;
	private DumbWalkingCode playerWhoIsLocked;

	private int coinCost;
	private int coinsGiven;
	
	// Use this for initialization
	public void Start () {
		// Random.Range on floats includes the maximum, so with a range of (3, 6) the cost is 3, 4
		// or 5, and 6 only when the roll lands exactly on the maximum.
		coinCost = Mathf.FloorToInt (Random.Range (coinsToWinRange.x, coinsToWinRange.y));
	}

	public void AddCoin() {
		coinsGiven ++;
		if (coinPFX != null) {
			Instantiate(coinPFX, transform.position, Quaternion.identity);
		}
		
		// Uses == so the well opens exactly once; open then blocks further coins.
		if (coinsGiven == coinCost) {
			//Open the well & make a sound!
			open = true;
			// The booster appears after transformDelay seconds, letting the coin effect play
			// first.
			Invoke("TransformToBooster", transformDelay);
		}
	}

	public void TransformToBooster() {
		//Play Fx
		if (transformPFX != null) {
			Instantiate(transformPFX, transform.position, Quaternion.identity);
		}
		//Insert Booster Stand
		Instantiate(boosterStandObject, transform.position, Quaternion.identity);
		//Destroy Self
		Destroy (gameObject);
	}
	
	public override void OnInteract(DumbWalkingCode thePlayer) {
		// Each interaction takes exactly one coin, and only while the well is still closed.
		if (open == false && thePlayer.ReturnPlayerData().coins >= 1) {
			thePlayer.ReturnPlayerData().AddCoins(-1,true);
			AddCoin();
		}
	}
	
}

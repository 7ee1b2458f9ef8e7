/*
 * A one-use fountain that locks the player, stops its idle particles, plays a healing effect and
 * then restores an HP amount rolled once in Start.
 */
using UnityEngine;

public class FairyFountain : NPC {
	public Vector2 hpRecoveryRange;
	public GameObject passivePFX, healingPFX;
	public float fairyPFXDelay = 1f;

	private bool open = false;
	private DumbWalkingCode playerWhoIsLocked;

	private int hpRecovery;
	// Use this for initialization
	public void Start () {
		// The float roll is floored, so a range of (3, 6) gives 3, 4 or 5, and 6 only on an exact
		// top roll.
		hpRecovery = Mathf.FloorToInt (Random.Range (hpRecoveryRange.x, hpRecoveryRange.y));
	}

	public void StartHealingProcess(){
		Instantiate (healingPFX, transform.position, Quaternion.identity);
		Invoke ("HealPlayer", fairyPFXDelay);
	}

	public void HealPlayer(){
		playerWhoIsLocked.Invoke ("Unlock", 1f);
		playerWhoIsLocked.ReturnPlayerData ().AddHP (hpRecovery, true);
	}

	public override void OnInteract(DumbWalkingCode thePlayer){
		if (open == false) {
			playerWhoIsLocked = thePlayer;
			playerWhoIsLocked.Lock();
			open = true;
			passivePFX.particleSystem.Stop();
			Destroy(passivePFX, 5f);
			// HP arrives 1.5 seconds plus fairyPFXDelay after interacting, and the unlock comes
			// one second after that.
			Invoke("StartHealingProcess", 1.5f);
		}
	}
}

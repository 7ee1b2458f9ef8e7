/*
 * NPC that stands for a fight in a monster or boss room. The room's setup call supplies the owner
 * room, region data, sprite material and encounter index, and interaction locks the player and
 * starts a region battle with that index. BattleOver hides the sprite, drops a small chest or a
 * pickup, hands control back, completes the owning room and destroys itself; miniboss and boss
 * wins also load the win scene. A setup call must come before interaction, since both later steps
 * use the fields it fills.
 */
using UnityEngine;

public class MonsterNPC : NPC {
	public SpriteAnimationManager sprite;

	public GameObject battleStartPFX;

	public GameObject smallChestObject;
	public int percentChanceForSmallChest;

	private DumbWalkingCode playerWhoIsLocked;
	private int encounterNumber;
	private RegionBattleData regionDatabase;
	private MonsterRoom currentMonsterRoom;
	private BossRoom currentBossRoom;
	private DatabaseManager omniDatabase;

	/// <summary>
	/// SetupMonster never sets this, so a monster relies on the default value, Monster.
	/// </summary>
	private EncounterType encounterType;
	private enum EncounterType {
		Monster, Miniboss, Boss
	}

	// Use this for initialization
	public void Start () {
		omniDatabase = GameObject.FindGameObjectWithTag ("DatabaseOfEverything").GetComponent<DatabaseManager>();
	}

	// Update is called once per frame
	public void Update () {
		sprite.Play ("idle", 0);
	}

	public void StartBattle(DumbWalkingCode playerWalker) {
		//Lock player
		playerWalker.Lock();
		// Saved so BattleOver can unlock and turn the camera back on for this same player.
		playerWhoIsLocked = playerWalker;
		//Play an animation of being zapped
		Instantiate(battleStartPFX, transform.position, Quaternion.identity);
		//Start battle sequence in the regional manager
		switch (encounterType) {
		    case EncounterType.Monster:
			    regionDatabase.StartGameBattle (encounterNumber, this, false, true);
			    break;
			
		    case EncounterType.Miniboss:
		    	// Miniboss and boss encounters switch the jukebox to the boss song before the
		    	// battle starts.
		    	GameObject.FindGameObjectWithTag("Jukebox_Manager").SendMessage("PlaySong", "BossBattle");
		    	regionDatabase.StartGameBattle (encounterNumber, this, true, false);
			    break;

		    case EncounterType.Boss:
		    	GameObject.FindGameObjectWithTag("Jukebox_Manager").SendMessage("PlaySong", "BossBattle");
		    	regionDatabase.StartGameBattle (encounterNumber, this, true, false);
			    break;
		}
	}

	public void BattleOver() {
		//Make invisible
		renderer.enabled = false;
		//Drop or don't drop the item
		if (percentChanceForSmallChest > (Random.value * 100.0f)) {
			DropSmallChest();
		} else {
			DropPickup();
		}
		//Give back controls
		playerWhoIsLocked.Unlock();
		playerWhoIsLocked.CameraOn();
		//Tell owning room all is good
		switch (encounterType) {
	    	case EncounterType.Monster:
				// Monster encounters complete currentMonsterRoom and the boss types complete
				// currentBossRoom, so the setup call must match the encounter type.
				currentMonsterRoom.RoomComplete();
		    	break;
			
			case EncounterType.Miniboss:
				currentBossRoom.RoomComplete();
				Application.LoadLevel("You Win");
				GameObject.FindGameObjectWithTag("MapCamera").transform.position = Vector3.zero;
		    	break;

			case EncounterType.Boss:
				currentBossRoom.RoomComplete();
				Application.LoadLevel("You Win");
				GameObject.FindGameObjectWithTag("MapCamera").transform.position = Vector3.zero;
				break;
	    }
		//Destroy NPC
		Destroy (gameObject);
	}

	public void DropPickup() {
		GameObject newPickup = omniDatabase.DrawPickup();
		// DrawPickup can return null, and then nothing is dropped.
		if (newPickup != null) {
			Instantiate(newPickup, transform.position, Quaternion.identity);
		}
	}

	public void DropSmallChest() {
		Instantiate(smallChestObject, transform.position, Quaternion.identity);
	}

	public override void OnInteract(DumbWalkingCode thePlayer) {
		StartBattle(thePlayer);
	}

	public void SetupMonster(MonsterRoom newRoom, RegionBattleData newRegionDatabase, Material spriteMat, int newEncounterNumber){
		currentMonsterRoom = newRoom;
		regionDatabase = newRegionDatabase;
		renderer.material = spriteMat;
		encounterNumber = newEncounterNumber;
    }

	public void SetupBoss(BossRoom newRoom, RegionBattleData newRegionDatabase, Material spriteMat, int newEncounterNumber){
		currentBossRoom = newRoom;
		regionDatabase = newRegionDatabase;
		renderer.material = spriteMat;
		encounterNumber = newEncounterNumber;
		encounterType = EncounterType.Boss;
	}

	public void SetupMiniboss(BossRoom newRoom, RegionBattleData newRegionDatabase, Material spriteMat, int newEncounterNumber){
		currentBossRoom = newRoom;
		regionDatabase = newRegionDatabase;
		renderer.material = spriteMat;
		encounterNumber = newEncounterNumber;
		encounterType = EncounterType.Miniboss;
	}
}

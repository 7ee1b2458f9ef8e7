/*
 * Lays out a 5-by-5 grid of rooms from a shape code handed in by PassRoomCode. InstantiateRooms
 * first gives rooms their roles (start, teleporters, boss, armory, shop, bonus, freebies,
 * monsters) by drawing from the dead-end, island-chain and available lists, and records each pick
 * in assignedLocations so later picks skip it. The roles become a one-letter-per-room types code.
 * GenerateSingleRoom then places each room prefab with its four edge pieces. Last, the player is
 * put in room 12 and teleport tiles are linked in pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomDataStorage : MapEnum {
	private float roomHeight = 120f;
	private float roomWidth = 160f;

	/// <summary>
	/// Filled as rooms are generated; InstantiateRooms reads index 12 as the starting room.
	/// </summary>
	private List<RoomManager> roomsList = new List<RoomManager>();
	private List<int> assignedLocations = new List<int>();
	/// <summary>
	/// Teleport rooms in link order: entries 0 and 1 form one pair, 2 and 3 the next, and so on.
	/// </summary>
	private List<int> assignedTeleportLocations = new List<int>();
	private List<int> monsterLocations = new List<int>();
	private List<int> freebieLocations = new List<int>();
	private int armoryLocation;
	private int bossLocation;
	private int startingLocation;
	private int shopLocation;
	private int bonusLocation;
	/// <summary>
	/// Each of these codes holds one character per room, 25 in all, indexed by room number.
	/// </summary>
	private string shapesCode = string.Empty;
	private string typesCode = string.Empty;
	private string variationsCode = string.Empty;
	private string statesCode = string.Empty;

	/// <summary>
	/// Teleport tiles keyed by room number, added as teleport rooms are instantiated.
	/// </summary>
	private Dictionary<int, TeleportTile> instantiatedTeleports = new Dictionary<int, TeleportTile>();
	/// <summary>
	/// Teleport room numbers, one character each, in the same order as assignedTeleportLocations.
	/// </summary>
	private string teleportLinkCode = string.Empty;

	/// <summary>
	/// x and y are floored and passed as Random.Range bounds, so y is never drawn: (3, 6) yields 3,
	/// 4 or 5.
	/// </summary>
	public Vector2 monsterRoomRange;
	public Vector2 freebieRoomRange;
	
	public GameObject[] possibleEmptyRooms;
	public GameObject[] possibleStartingRooms;
	public GameObject[] possibleMonsterRooms;
	public GameObject[] possibleBossRooms;
	public GameObject[] possibleFreebieRooms;
	public GameObject[] possibleArmoryRooms;
	public GameObject[] possibleShopRooms;
	public GameObject[] possibleTeleportRooms;
	public GameObject[] possibleBonusRooms;

	public GameObject northDoor;
	public GameObject westDoor;
	public GameObject southDoor;
	public GameObject eastDoor;
	public GameObject northWall;
	public GameObject westWall;
	public GameObject southWall;
	public GameObject eastWall;
	public GameObject northBossPath;
	public GameObject westBossPath;
	public GameObject southBossPath;
	public GameObject eastBossPath;

	public RegionBattleData regionBattleData;

	private bool loadFromSave;

	private List<int> availableRooms;
	private List<int> blankRooms;
	private List<int> deadEnds;
	/// <summary>
	/// Each chain is a list of room numbers; teleports join chains that sit next to each other in
	/// this list.
	/// </summary>
	private List<List<int>> islandChains;

	/// <summary>
	/// The order of the Decide calls matters: each pick goes into assignedLocations and later picks
	/// skip those rooms, so teleports take their islands' rooms before the boss can, and teleports,
	/// armory and shop claim dead ends before freebies and monsters.
	/// </summary>
	public void InstantiateRooms(){
		DecideStartingLocation ();
		DecideTeleporterLocations ();
		DecideBossLocation ();
		DecideArmoryLocation ();
		DecideShopLocation ();
		DecideBonusLocation ();
		DecideFreebieLocations ();
		DecideMonsterLocations ();
		// Built after every role is decided; see ConvertRoomTypesToCodeString for the letters.
		typesCode = ConvertRoomTypesToCodeString ();
		int i;
		// Loading needs variationsCode and statesCode to hold 25 characters already; from scratch,
		// GenerateSingleRoom builds variationsCode as it goes.
		if (loadFromSave) {
			for (i = 0; i < 25; i++) {
				GenerateSingleRoom (false, i, shapesCode [i].ToString(), typesCode [i].ToString(), variationsCode [i].ToString(), statesCode [i].ToString());
			}
		} else {
			for (i = 0; i < 25; i++) {
				GenerateSingleRoom (true, i, shapesCode [i].ToString(), typesCode [i].ToString());
			}
		}
		// Room 12 is the starting room, and this index matches only while roomsList has one entry
		// per room, in order.
		GameObject.FindGameObjectWithTag("Player").GetComponent<DumbWalkingCode>().SetCurrentRoom(roomsList[12]);
		// Runs last because it needs every teleport tile already in instantiatedTeleports.
		LinkTeleports ();
	}

	/// <summary>
	/// Builds room x: its prefab from the type letter, then four edge pieces from the shape letter,
	/// then its state. From scratch it picks a random variation and appends it to variationsCode;
	/// when loading it reuses the saved variation and state characters.
	/// </summary>
	public void GenerateSingleRoom(bool makeFromScratch, int x, string shapeCode = "", string typeCode = "", string variationCode = "", string stateCode = ""){
		// Room x sits in column x % 5 and row x / 5, with rows going down, so room 12 is at column
		// 2, row 2, position (320, -240).
		Vector3 trans = new Vector3 (((float)x % 5f) * roomWidth, Mathf.Floor ((float)x / 5f) * roomHeight * -1f, 0f);
		GameObject go = null;
		if (x == 12) {
			Debug.Log("Prepping room 12. Current room type: " + typeCode + " | Current shape code: " + shapeCode);
		}
		// Shape "q" marks a slot with no room.
		if (shapeCode != "q") {
			if (!makeFromScratch) {
				// Type letters: a empty, b teleport, c boss, d starting, e freebie, f monster, g
				// armory, h shop, i bonus, as written by ConvertRoomTypesToCodeString.
				switch(typeCode){
				case "a":
					// The saved variation character decodes back to the prefab index picked when
					// the map was first built.
					go = Instantiate (possibleEmptyRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "b":
					go = Instantiate (possibleTeleportRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					instantiatedTeleports.Add(x, go.GetComponent<TeleportRoom>().ReturnTeleportTile());
					break;
				case "c":
					go = Instantiate (possibleBossRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "d":
					go = Instantiate (possibleStartingRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "e":
					go = Instantiate (possibleFreebieRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "f":
					go = Instantiate (possibleMonsterRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "g":
					go = Instantiate (possibleArmoryRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "h":
					go = Instantiate (possibleShopRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				case "i":
					go = Instantiate (possibleBonusRooms [ConvertAlphaNumToInt (variationCode [0])], trans, Quaternion.identity) as GameObject;
					break;
				default:
					break;
				}
			} else {
				int i = 0;
				switch(typeCode){
				case "a":
					i = Random.Range(0, possibleEmptyRooms.Length);
					go = Instantiate (possibleEmptyRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "b":
					i = Random.Range(0, possibleTeleportRooms.Length);
					go = Instantiate (possibleTeleportRooms [i], trans, Quaternion.identity) as GameObject;
					instantiatedTeleports.Add(x, go.GetComponent<TeleportRoom>().ReturnTeleportTile());
					break;
				case "c":
					i = Random.Range(0, possibleBossRooms.Length);
					go = Instantiate (possibleBossRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "d":
					i = Random.Range(0, possibleStartingRooms.Length);
					go = Instantiate (possibleStartingRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "e":
					i = Random.Range(0, possibleFreebieRooms.Length);
					go = Instantiate (possibleFreebieRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "f":
					i = Random.Range(0, possibleMonsterRooms.Length);
					go = Instantiate (possibleMonsterRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "g":
					i = Random.Range(0, possibleArmoryRooms.Length);
					go = Instantiate (possibleArmoryRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "h":
					i = Random.Range(0, possibleShopRooms.Length);
					go = Instantiate (possibleShopRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				case "i":
					i = Random.Range(0, possibleBonusRooms.Length);
					go = Instantiate (possibleBonusRooms [i], trans, Quaternion.identity) as GameObject;
					break;
				default:
					break;
				}
				// Stores the chosen index as one character, e.g. 2 as "c", so a save can rebuild
				// the same prefab.
				variationsCode += ConvertIntToAlphaNum(i);
			}
			bool hasNorthExit = false;
			bool hasWestExit = false;
			bool hasSouthExit = false;
			bool hasEastExit = false;
			// Shape letters to exits: a has all four; b N W S; c N W E; d N S E; e W S E; f N W; g
			// N S; h N E; i W S; j W E; k S E; l N; m W; n S; o E.
			if ( shapeCode == "a" || shapeCode == "b" || shapeCode == "c" || shapeCode == "d" || shapeCode == "f" || shapeCode == "g" || shapeCode == "h" || shapeCode == "l") {
				hasNorthExit = true;
			}
			if ( shapeCode == "a" || shapeCode == "b" || shapeCode == "c" || shapeCode == "f" || shapeCode == "e" || shapeCode == "i" || shapeCode == "j" || shapeCode == "m") {
				hasWestExit = true;
			}
			if ( shapeCode == "a" || shapeCode == "b" || shapeCode == "d" || shapeCode == "e" || shapeCode == "g" || shapeCode == "i" || shapeCode == "k" || shapeCode == "n") {
				hasSouthExit = true;
			}
			if ( shapeCode == "a" || shapeCode == "c" || shapeCode == "d" || shapeCode == "e" || shapeCode == "h" || shapeCode == "j" || shapeCode == "k" || shapeCode == "o") {
				hasEastExit = true;
			}
			RoomManager rm;
			// The room prefab must carry a RoomManager, which is handed to each door below.
			rm = go.GetComponent<RoomManager>();
			rm.SetRegionDatabase(regionBattleData);
			rm.SetRoomNumber(x);
			GameObject newDoor;
			if (hasNorthExit) {
				// A boss path takes the place of the door when the room across this edge (x - 5
				// for north) is the boss room, or when this room is. With the boss at 7, both room
				// 12's north edge and room 7's south edge get one.
				if(bossLocation == (x - 5) || bossLocation == x){
					newDoor = Instantiate(northBossPath,   new Vector3(trans.x,                trans.y + (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
				}
				else{
					newDoor = Instantiate(northDoor,   new Vector3(trans.x,                trans.y + (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
				}
				// Only exits get DoorSetup wiring; walls are plain pieces.
				newDoor.GetComponent<DoorSetup>().PassRoomTransformAndStateManager(rm);
			} else {
				newDoor = Instantiate(northWall,  new Vector3(trans.x,                trans.y + (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
			}
			newDoor.transform.parent = go.transform;
			if (hasWestExit) {
				if(bossLocation == (x - 1) || bossLocation == x){
					newDoor = Instantiate(westBossPath,   new Vector3(trans.x - (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
				}
				else{
					newDoor = Instantiate(westDoor,   new Vector3(trans.x - (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
				}
				newDoor.GetComponent<DoorSetup>().PassRoomTransformAndStateManager(rm);
			} else {
				newDoor = Instantiate(westWall,   new Vector3(trans.x - (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
			}
			newDoor.transform.parent = go.transform;
			if (hasSouthExit) {
				if(bossLocation == (x + 5) || bossLocation == x){
					newDoor = Instantiate(southBossPath,  new Vector3(trans.x,                trans.y - (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
				}
				else{
					newDoor = Instantiate(southDoor,  new Vector3(trans.x,                trans.y - (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
				}
				newDoor.GetComponent<DoorSetup>().PassRoomTransformAndStateManager(rm);
			} else {
				newDoor = Instantiate(southWall,  new Vector3(trans.x,                trans.y - (roomHeight / 2f), 0f), Quaternion.identity) as GameObject;
			}
			newDoor.transform.parent = go.transform;
			if (hasEastExit) {
				if(bossLocation == (x + 1) || bossLocation == x){
					newDoor = Instantiate(eastBossPath,   new Vector3(trans.x + (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
				}
				else{
					newDoor = Instantiate(eastDoor,   new Vector3(trans.x + (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
				}
				newDoor.GetComponent<DoorSetup>().PassRoomTransformAndStateManager(rm);
			} else {
				newDoor = Instantiate(eastWall,   new Vector3(trans.x + (roomWidth / 2f), trans.y,                0f), Quaternion.identity) as GameObject;
			}
			// Each door or wall piece is parented to the room, the east one here.
			if(newDoor != null){
				newDoor.transform.parent = go.transform;
			}
			// New rooms record their starting state as a code; loaded rooms restore it from the
			// saved state character.
			if(rm != null){
				if(makeFromScratch){
					rm.SetCurrentStateCode ();
				}
				else{
					rm.LoadRoomStateWithCode (stateCode);
				}
				roomsList.Add(rm);
			}
			else{
				// A null entry keeps roomsList positions in step with room numbers.
				roomsList.Add (null);
			}
		} else {
			// From scratch, an empty slot still gets a placeholder variation and a null entry, so
			// both stay 25 long.
			if (makeFromScratch) {
				variationsCode += "a";
				roomsList.Add (null);
			}
		}
	}

	public void DecideStartingLocation(){
		// Room 12 is the centre of the 5-by-5 grid.
		startingLocation = 12;
		assignedLocations.Add (startingLocation);
		availableRooms.Remove (startingLocation);
	}

	/// <summary>
	/// This copies a reference, so removing the start room also removes it from deadEnds itself.
	/// With no dead end left, the boss goes into the last island chain.
	/// </summary>
	public void DecideBossLocation(){
		List<int> possibleBossLocations = deadEnds;
		if (possibleBossLocations.Contains (startingLocation)) {
			possibleBossLocations.Remove(startingLocation);
		}
		if (possibleBossLocations.Count > 0) {
			bossLocation = PickUniqueRoomFromList (possibleBossLocations);
		} else {
			bossLocation = PickUniqueRoomFromList (islandChains [islandChains.Count - 1]);
		}
		assignedLocations.Add (bossLocation);
		availableRooms.Remove (bossLocation);
	}

	public void DecideArmoryLocation(){
		// deadEnds may still hold rooms that are already assigned; PickUniqueRoomFromList removes
		// them and falls back to availableRooms if none remain.
		if (deadEnds.Count > 0) {
			armoryLocation = PickUniqueRoomFromList (deadEnds);
		} else {
			armoryLocation = PickUniqueRoomFromList (availableRooms);
		}
		assignedLocations.Add (armoryLocation);
		availableRooms.Remove (armoryLocation);
	}

	public void DecideShopLocation(){
		if (deadEnds.Count > 0) {
			shopLocation = PickUniqueRoomFromList (deadEnds);
		} else {
			shopLocation = PickUniqueRoomFromList (availableRooms);
		}
		assignedLocations.Add (shopLocation);
		availableRooms.Remove (shopLocation);
	}

	public void DecideBonusLocation(){
		bonusLocation = PickUniqueRoomFromList (availableRooms);
		assignedLocations.Add (bonusLocation);
		availableRooms.Remove (bonusLocation);
	}

	public void DecideTeleporterLocations(){
		// Each pair of neighbouring chains gets two teleports, one in each, so n chains make 2(n -
		// 1) teleport rooms.
		int teleportCount = islandChains.Count;
		int tempTeleportLocation;
		int tempAssumedLinkLocation;
		List<int> temporaryTeleportList = new List<int> ();
		// Walks the chains from last to first, pairing chain i with chain i - 1; i = 0 has no
		// partner. With three chains, chain 2 pairs with 1 and then 1 with 0, so chain 1 holds two
		// teleports.
		for(int i = teleportCount - 1; i >= 0; i--){
			if(i - 1 >= 0){
				tempTeleportLocation = PickUniqueRoomFromList(islandChains[i]);
				assignedLocations.Add(tempTeleportLocation);
				availableRooms.Remove(tempTeleportLocation);
				tempAssumedLinkLocation = PickUniqueRoomFromList(islandChains[i-1]);
				assignedLocations.Add(tempAssumedLinkLocation);
				availableRooms.Remove(tempAssumedLinkLocation);
				temporaryTeleportList.Add(tempTeleportLocation);
				temporaryTeleportList.Add(tempAssumedLinkLocation);
			}
		}
		// Each room number becomes one character so LinkTeleports can decode the pairs.
		teleportLinkCode = string.Empty;
		for(int i = 0; i < temporaryTeleportList.Count; i++){
			teleportLinkCode += ConvertIntToAlphaNum(temporaryTeleportList[i]);
		}
		assignedTeleportLocations = temporaryTeleportList;
	}

	public void DecideFreebieLocations(){
		// Freebies prefer dead ends; once those run out, the pick falls back to availableRooms.
		List<int> possibleFreebieLocations = deadEnds;
		int numFreebies = Random.Range (Mathf.FloorToInt (freebieRoomRange.x), Mathf.FloorToInt (freebieRoomRange.y));
		for (int i = 0; i < numFreebies; i++) {
			int tempFreebieLocation = PickUniqueRoomFromList(possibleFreebieLocations);
			freebieLocations.Add(tempFreebieLocation);
			assignedLocations.Add(tempFreebieLocation);
			availableRooms.Remove(tempFreebieLocation);
		}
	}

	public void DecideMonsterLocations(){
		// This is the same list as availableRooms, so each removal shrinks the pool the next pick
		// draws from.
		List<int> possibleMonsterLocations = availableRooms;
		int numMonsters = Random.Range (Mathf.FloorToInt (monsterRoomRange.x), Mathf.FloorToInt (monsterRoomRange.y));
		for (int i = 0; i < numMonsters; i++) {
			int tempMonsterLocation = PickUniqueRoomFromList(possibleMonsterLocations);
			monsterLocations.Add(tempMonsterLocation);
			assignedLocations.Add(tempMonsterLocation);
			availableRooms.Remove(tempMonsterLocation);
		}
	}

	/// <summary>
	/// Returns a random room from theList that is not yet assigned. Because newList is the same
	/// reference, theList itself loses its assigned rooms; if nothing is left, the pick comes from
	/// availableRooms instead.
	/// </summary>
	public int PickUniqueRoomFromList(List<int> theList){
		List<int> newList = theList;
		for (int i = theList.Count - 1; i >= 0; i--) {
				if (assignedLocations.Contains (theList [i])) {
						newList.Remove (theList [i]);
				}
		}
		if (newList.Count <= 0) {
			newList = availableRooms;
		}
		// With both lists empty it logs a message, and the index read below throws
		// ArgumentOutOfRangeException.
		if (newList.Count <= 0) {
			Debug.Log("RAN OUT OF ROOMS?!");
			foreach(int x in newList){
				Debug.Log (x);
			}
		}
		return newList [Random.Range (0, newList.Count)];
	}

	/// <summary>
	/// Builds one letter for each room 0-24. The checks run in this order and the first match wins;
	/// rooms with no role, including empty slots, get "a".
	/// </summary>
	public string ConvertRoomTypesToCodeString(){
		string temp = string.Empty;
		for (int i = 0; i < 25; i++) {
			if (monsterLocations.Contains (i)) {
				temp += "f";
			}
			else if (freebieLocations.Contains (i)) {
				temp += "e";
			}
			else if (assignedTeleportLocations.Contains (i)) {
				temp += "b";
			}
			else if (bossLocation == i) {
				temp += "c";
			}
			else if (armoryLocation == i) {
				temp += "g";
			}
			else if (shopLocation == i) {
				temp += "h";
			}
			else if (bonusLocation == i) {
				temp += "i";
			}
			else if (startingLocation == i) {
				temp += "d";
			}
			else {
				temp += "a";
			}
		}
		return temp;
	}

	public void LinkTeleports(){
		// Even position i links to i + 1 and odd position i to i - 1, so positions 0 and 1 link to
		// each other, as do 2 and 3. Each position's character decodes to a room number, which is
		// the key for the tile.
		for (int i = 0; i < instantiatedTeleports.Count; i++) {
			if(i % 2 != 0){
				instantiatedTeleports[ConvertAlphaNumToInt(teleportLinkCode[i])]
					.SetLinkedTile(instantiatedTeleports[ConvertAlphaNumToInt(teleportLinkCode[i-1])].gameObject);
			}
			else{
				instantiatedTeleports[ConvertAlphaNumToInt(teleportLinkCode[i])]
					.SetLinkedTile(instantiatedTeleports[ConvertAlphaNumToInt(teleportLinkCode[i+1])].gameObject);
			}
		}
	}

	/// <summary>
	/// Keeps the lists by reference, so the assignment steps trim the caller's lists in place, and
	/// then builds the map at once.
	/// </summary>
	public void PassRoomCode(string newRoomCode, List<int> newDeadEnds, List<List<int>> newIslandChains, List<int> newAvailableRooms, List<int> newBlankRooms){
		shapesCode = newRoomCode;
		deadEnds = newDeadEnds;
		islandChains = newIslandChains;
		availableRooms = newAvailableRooms;
		blankRooms = newBlankRooms;
		InstantiateRooms ();
	}
}

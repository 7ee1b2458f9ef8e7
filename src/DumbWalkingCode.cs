using UnityEngine;

/// <summary>
/// Player controller for the map. Movement is tile by tile: a step is only started when no walk,
/// jump, teleport or camera pan is in progress, so each of those flags must be cleared by whatever
/// finishes it or input stays ignored.
/// </summary>
public class DumbWalkingCode : MapEnum {
	public enum State {Mobile, Locked, Menu};
	/// <summary>
	/// Starts Locked so no input is read until Unlock runs one second after Start, while the spin
	/// animation plays.
	/// </summary>
	State state = State.Locked;
	CardinalDirection lastDirection = CardinalDirection.Down;
	
	public SpriteAnimationManager sprite;
	public GameObject itemGetSprite;
	public float secondsToWalkStep;
	public float tileDistance;
	public float secondsToPanCamera;
	public GameObject cameraObject;
	
	bool midstep = false;
	bool jumpstep = false;
	bool camerastep = false;
	bool teleportstep = false;
	Vector3 targetLocation;
	Vector3 cameraTarget;
	Vector3 teleportTarget;
	float pushingTimer = 0f; // Used to delay pushing tiles
	
	RoomManager currentRoom;
	PlayerInstanceData playerData;
	MapStatsGUI statsGui;
	MapMenuGUI menuGui;
	
	private void Start(){
		sprite.Play("spin");
		Invoke("Unlock", 1f);
		playerData = GameObject.FindGameObjectWithTag("Player_Instance_Data").GetComponent<PlayerInstanceData>();
		SetSprite(playerData.ReturnCharacterSprite());
		cameraObject = GameObject.FindGameObjectWithTag("MapCamera");
		statsGui = cameraObject.GetComponent<MapStatsGUI>();
		menuGui = cameraObject.GetComponent<MapMenuGUI>();
	}
	
	private void Update () {
		// The camera target's z is forced every frame so room positions taken from RoomManager
		// transforms never pull the camera onto the sprite plane.
		cameraTarget.z = -300f;
		
		if(state == State.Mobile){
			Mobile();
		}
		else if(state == State.Menu){
			Menu();
		}
	}
	
	private void Mobile(){
		// Panning runs before the step checks so a pan started by last frame's wall check finishes
		// before any new step can begin.
		if(camerastep == true){ // Needs to be first, or the camera will move when it should not
			PanCameraToTarget();
		}
		bool arrivingThisFrame = midstep; // MoveToTargetTile reads the move input itself on arrival
		if(midstep == true){ // Player is currently moving to a targeted tile
			MoveToTargetTile();
		}
		else if(teleportstep == true){ // Player is teleporting to a tile (but is not moving)
			TeleportToTargetTile();
		}
		// Interaction and menu input are read only while fully idle, so the player cannot open the
		// menu or interact mid-step, mid-jump or mid-pan.
		if(midstep == false && teleportstep == false && camerastep == false && jumpstep == false){ // Check for movement, interaction and the menu
			if(arrivingThisFrame == false){
				CheckForMoveInput();
			}
			if(Input.GetButtonDown("Select")){ // Check for interaction [select/confirm]
				CheckForInteract(lastDirection);
			}
			else if(Input.GetButtonDown("Cancel")){ // Check are for opening the map menu
				state = State.Menu;
				statsGui.Lock();
				menuGui.OpenMenu();
			}
		}
	}
	
	private void Menu(){
		if(Input.GetButtonDown("Cancel")){ // Check are for closing the menu
			state = State.Mobile;
			statsGui.Unlock();
			menuGui.CloseMenu();
		}
	}
	
	private void MoveToTargetTile(){
		// Speed is tileDistance per secondsToWalkStep, so a normal 10 unit step takes
		// secondsToWalkStep * 10 / tileDistance seconds, and a 20 unit jump takes twice that.
		transform.position = Vector3.MoveTowards(transform.position, targetLocation, Time.deltaTime * tileDistance / secondsToWalkStep);
		if(Vector3.Distance(transform.position, targetLocation) < 0.001f){
			// Jump is cleared on arrival so the next step is a normal one unless a new jump pad is
			// detected.
			jumpstep = false;
			midstep = false;
			transform.position = targetLocation;
			// Chaining straight into the next step on the arrival frame avoids a one-frame stop
			// between steps while a direction is held.
			if(camerastep == false && teleportstep == false && jumpstep == false){
				CheckForMoveInput();
			}
		}
	}
	
	private void TeleportToTargetTile(){
		transform.position = teleportTarget;
		midstep = false;
		teleportstep = false;
	}
	
	private void PanCameraToTarget(){
		// Pan speed is 140 units per secondsToPanCamera, so a 140 unit room offset takes exactly
		// secondsToPanCamera.
		cameraObject.transform.position = Vector3.MoveTowards(cameraObject.transform.position, cameraTarget, Time.deltaTime * 140f / secondsToPanCamera);
		if(Vector3.Distance(cameraObject.transform.position, cameraTarget) < 0.001f){
			camerastep = false;
			cameraObject.transform.position = cameraTarget;
		}
	}
		
	private void CheckForMoveInput(){
		// Vertical input is checked first, so with a diagonal held the player moves up or down,
		// never sideways.
		if(Input.GetAxisRaw("Vertical") == 1){ // Moving Up
			lastDirection = CardinalDirection.Up;
			sprite.Play("walkup");
			// CheckForWall may set jumpstep as a side effect, so the jump test below must come
			// after it.
			if(CheckForWall(lastDirection) == false){
				midstep = true;
				if(jumpstep == false){
					targetLocation = transform.position + (Vector3.up * 10f);
				}
				else{
					// A jump covers two 10 unit tiles, landing past the pad.
					targetLocation = transform.position + (Vector3.up * 20f);
				}
			}
		}
		else if(Input.GetAxisRaw("Vertical") == -1){ // Moving Down
			lastDirection = CardinalDirection.Down;
			sprite.Play("walkdown");
			if(CheckForWall(lastDirection) == false){
				midstep = true;
				if(jumpstep == false){
					targetLocation = transform.position + (Vector3.down * 10f);
				}
				else{
					targetLocation = transform.position + (Vector3.down * 20f);
				}
			}
		}
		else if(Input.GetAxisRaw("Horizontal") == 1){ // Moving Right
			lastDirection = CardinalDirection.Right;
			sprite.Play("walkright");
			if(CheckForWall(lastDirection) == false){
				midstep = true;
				if(jumpstep == false){
					targetLocation = transform.position + (Vector3.right * 10f);
				}
				else{
					targetLocation = transform.position + (Vector3.right * 20f);
				}
			}
		}
		else if(Input.GetAxisRaw("Horizontal") == -1){ // Moving Left
			lastDirection = CardinalDirection.Left;
			sprite.Play("walkleft");
			if(CheckForWall(lastDirection) == false){
				midstep = true;
				if(jumpstep == false){
					targetLocation = transform.position + (Vector3.left * 10f);
				}
				else{
					targetLocation = transform.position + (Vector3.left * 20f);
				}
			}
		}	
		else{ // Not Moving
			switch(lastDirection){
				case CardinalDirection.Up: // Last direction moving up
					sprite.Play("stopup");
				break;
				case CardinalDirection.Right: // Last directing moving right
					sprite.Play("stopright");
				break;
				case CardinalDirection.Down: // Last directing moving down
					sprite.Play("stopdown");
				break;
				case CardinalDirection.Left: // Last directing moving left
					sprite.Play("stopleft");
				break;
			}
		}
	}

	private bool CheckForInteract(CardinalDirection direction){
		// Default ray; every CardinalDirection value replaces it below.
		Ray ray = new Ray(transform.position, Vector3.up);
		switch(direction){ // Creates a ray at a given direction]
			case CardinalDirection.Up:
				ray = new Ray(transform.position, Vector3.up);
			break; 
			case CardinalDirection.Right:
				ray = new Ray(transform.position, Vector3.right);
			break; 
			case CardinalDirection.Down:
				ray = new Ray(transform.position, Vector3.down);
			break; 
			case CardinalDirection.Left:
				ray = new Ray(transform.position, Vector3.left);
			break;
		}
		RaycastHit hit;
		// Interaction only reaches one tile away and only hits layer 13.
		if(Physics.Raycast(ray, out hit, 10f, 1 << 13)){ // Creates a ray at a given direction, setting the return value to hit
			switch(hit.transform.tag){ // Depending on which tag is hit with the ray, cast to the correct gameobject type and call it's interact function
				case "NPC":
					Lock();
				break;
				case "MonsterNPC":
					CameraOff();
					MonsterNPC npc = hit.transform.gameObject.GetComponent<MonsterNPC>();
					npc.OnInteract(this);
				break;
				case "Pickup":
					Pickup pickup = hit.transform.gameObject.GetComponent<Pickup>();
					pickup.OnInteract(this);
				break;
				case "SmallChest":
					SmallChest chest = hit.transform.gameObject.GetComponent<SmallChest>();
					chest.OnInteract(this);
				break; 
				case "WeaponStand":
					WeaponStand weaponStand = hit.transform.gameObject.GetComponent<WeaponStand>();
					weaponStand.OnInteract(this);
				break; 
				case "RelicStand":
					RelicStand relicStand = hit.transform.gameObject.GetComponent<RelicStand>();
					relicStand.OnInteract(this);
				break; 
				case "BoosterStand":
					BoosterStand boosterStand = hit.transform.gameObject.GetComponent<BoosterStand>();
					boosterStand.OnInteract(this);
				break;
				case "WishingWell":
					WishingWell wishingWell = hit.transform.gameObject.GetComponent<WishingWell>();
					wishingWell.OnInteract(this);
				break;
				case "FairyFountain":
					FairyFountain fairyFountain = hit.transform.gameObject.GetComponent<FairyFountain>();
					fairyFountain.OnInteract(this);
				break;
			}
		}
		// Always returns true whether or not anything was hit.
		return true;
	}
	
	private bool CheckForWall(CardinalDirection direction) {
		Ray ray = new Ray(transform.position, Vector3.up);
		switch(direction){ // Creates a ray at a given direction]
			case CardinalDirection.Up:
				ray = new Ray(transform.position, Vector3.up);
			break; 
			case CardinalDirection.Right:
				ray = new Ray(transform.position, Vector3.right);
			break; 
			case CardinalDirection.Down:
				ray = new Ray(transform.position, Vector3.down);
			break; 
			case CardinalDirection.Left:
				ray = new Ray(transform.position, Vector3.left);
			break;
		}
		RaycastHit hit;
		// Every hit within one tile counts as a wall unless it is on layer 14 (walkable tiles, but
		// not a pushable block) or a jump pad facing the movement direction.
		if(Physics.Raycast(ray, out hit, 10f)){ // Returns true if the raycast hits something (This means there is a wall)
			if(hit.transform.gameObject.layer == 14){
				switch(hit.transform.tag){ // Depending on which tag is hit with the ray, pan the camera, teleport or push
					case "CameraTile":
						CameraTile cameraTile = hit.transform.gameObject.GetComponent<CameraTile>();
						// Only a change of room starts a pan, so walking over camera tiles inside
						// the current room does nothing.
						if(currentRoom != cameraTile.ReturnRoom ()){ // If the new tile is in a different room than we are, we want to pan the camera to the new room and set our player's currentRoom
							SetCurrentRoom(cameraTile.ReturnRoom ());
							cameraTarget = currentRoom.transform.position;
							// Skipping the pan when the camera is already in place keeps
							// camerastep from blocking input for a frame.
							if(cameraObject.transform.position != cameraTarget){
								camerastep = true;
							}
							if(cameraTile.closeDoorsOnEnter){
								// Doors close after two step durations, and jumpstep makes the
								// entering move cover two tiles, so the player lands inside before
								// the doors shut.
								cameraTile.CloseDoorsDelay (secondsToWalkStep * 2);
								jumpstep = true;
							}
						}
					break;
					case "TeleportTile":
						TeleportTile teleport = hit.transform.gameObject.GetComponent<TeleportTile>();
						teleportTarget = teleport.ReturnLinkedTilePosition();
						SetCurrentRoom(teleport.ReturnLinkedTileRoom());
						cameraTarget = currentRoom.transform.position;
						teleportstep = true;
						// The teleport and the camera pan run together; input stays blocked until
						// both finish.
						camerastep = true;
					break;
					case "PushableTile":
						// The timer only grows while the player keeps pushing into the block; any
						// step that reaches a non-pushable result resets it, so a push needs about
						// two seconds of continuous pressing.
						pushingTimer += Time.deltaTime;
						if(pushingTimer > 2f){
							PushableTile pushable = hit.transform.gameObject.GetComponent<PushableTile>();
							pushable.Push(direction);
							pushingTimer = 0;
						}
						// A pushable block always blocks the step, even on the frame it is pushed.
						return true;
					default:
						pushingTimer = 0f;
						return false; // Returns false because we hit a tile we can walk on
				}
				pushingTimer = 0f;
				return false; // Returns false because we hit a tile we can walk on
			}
			else{
				pushingTimer = 0f;
				switch(direction){ // Allows jumping when colliding with a jumppad facing the movement direction
					case CardinalDirection.Up:
						// Jump pads use layers 15 to 18 for up, right, down and left; a pad facing
						// another direction acts as a wall.
						if(hit.transform.gameObject.layer == 15){
							jumpstep = true;
							return false;
						}
					break;
					case CardinalDirection.Right:
						if(hit.transform.gameObject.layer == 16){
							jumpstep = true;
							return false;
						}
					break;
					case CardinalDirection.Down:
						if(hit.transform.gameObject.layer == 17){
							jumpstep = true;
							return false;
						}
					break;
					case CardinalDirection.Left:
						if(hit.transform.gameObject.layer == 18){
							jumpstep = true;
							return false;
						}
					break;
				}
				return true; // Raycast hit something that was not a tile, so we return true (this means there is a wall)
			}
		}
		pushingTimer = 0f;
		return false; // Raycast did not hit anything, so we return false (no walls)
	}
	
	private void SnapToNearestTile(){
		Vector3 fixedPlayerLocation = transform.position;
		fixedPlayerLocation.x = Mathf.Round(fixedPlayerLocation.x); // Removes floating point error
		fixedPlayerLocation.y = Mathf.Round(fixedPlayerLocation.y);
		// Snaps to a 5 unit grid, to the nearest multiple: x = 13 gives rem 3, which rounds up to
		// 15; x = 12 gives rem 2, which rounds down to 10.
		float rem = (fixedPlayerLocation.x % 5); // Calculates x value modulus based on how many pixels we want our tiles to be
		if(rem >= 2.5f){ // If rem is above 2.5f, when were really close to being over the line between grid elements, so EITHER we are already over the grid or we need to snap to the grid
			fixedPlayerLocation.x += (5 - rem); // Rounds up to the next multiple of 5
		}
		else{
			fixedPlayerLocation.x -= rem;
		}
		rem = (fixedPlayerLocation.y % 5); // Calculates y value modulus based on how many pixels we want our tiles to be
		if(rem >= 2.5f){ // If rem is above 2.5f, when were really close to being over the line between grid elements, so EITHER we are already over the grid or we need to snap to the grid
			fixedPlayerLocation.y += (5 - rem); // Rounds up to the next multiple of 5
		}
		else{
			fixedPlayerLocation.y -= rem;
		}
			
		// z is reset to 0 so the player stays on the sprite plane.
		gameObject.transform.position = new Vector3(fixedPlayerLocation.x, fixedPlayerLocation.y, 0);
	}
	
	public void Lock(){ // Locks our player characters movement
		// Moves the player straight to the step's destination so a lock mid-step never leaves them
		// between tiles; an idle player stays where they stand.
		if(midstep == true){
			transform.position = targetLocation;
		}
		camerastep = false;
		teleportstep = false;
		jumpstep = false;
		midstep = false;
		state = State.Locked;
		statsGui.DisableMapGui();
	}
	
	public void Unlock(){ // Unlocks our player characters movement
		state = State.Mobile;
		statsGui.EnableMapGui();
	}
	
	public void CameraOff(){ // Turns off the main camera
		cameraObject.camera.enabled = false;
	}
	
	public void CameraOn(){ // Turns on the main camera
		cameraObject.camera.enabled = true;
	}
	
	public void SetSprite(Material newSpriteMat){ // Sets the player's sprite to be a specific material
		sprite.renderer.material = newSpriteMat;
	}
	
	public void HoldItemAboveHead(Material itemMat){ // Makes a sprite stick out from above player's head to indicate an item pickup
		itemGetSprite.renderer.enabled = true;
		sprite.Play("gotitem");
		itemGetSprite.renderer.material = itemMat;
	}
	
	public void StopHoldingItemAboveHead(){ // Stops displaying item above head
		itemGetSprite.renderer.enabled = false;
	}
	
	public void SetCurrentRoom(RoomManager newRoom){
		currentRoom = newRoom;
	}
	
	public PlayerInstanceData ReturnPlayerData(){
		return playerData;
	}
	
	public void AutoPopupGUI(){
		statsGui.AutoPopup ();
	}
}

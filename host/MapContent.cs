using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The overworld: the "Test Overworld Map" scene, the room, door and wall prefabs, the map player
/// and the things found in rooms. A tile is 10 units; a room is 16 by 12 tiles around its centre,
/// so tile centres sit 5 units off a multiple of 10 from it.
/// </summary>
public static class MapContent
{
	/// <summary>Walkable tiles (CameraTile, TeleportTile, PushableTile); things faced with Select; the left-facing jump pad (pads are 15-18, up to left).</summary>
	public const int WalkableLayer = 14, FacedLayer = 13, JumpLeftLayer = 18;

	public static GameObject playerPrefab;
	public static GameObject emptyRoom, startingRoom, teleportRoom, monsterRoom, bossRoom;
	static GameObject closedDoor, doodad;
	static GameObject[] doors, walls, bossPaths;
	static Material emptySprite;

	public static void BuildPrefabs()
	{
		emptySprite = Build.Mat("EmptySprite");

		// Tagged "Player", which Status uses to find it.
		GameObject player = Build.Obj("MapPlayer", null, 0, 0, 0, "Player");
		DumbWalkingCode walker = Build.Add<DumbWalkingCode>(player);
		walker.sprite = Build.Sprite(Build.Obj("PlayerSprite", player.transform), "spin", "walkup", "walkdown", "walkright", "walkleft",
			"stopup", "stopright", "stopdown", "stopleft", "gotitem");
		walker.itemGetSprite = Build.Obj("ItemGetSprite", player.transform, 0, 10, -1);
		// Hidden until an item is shown.
		Build.Render(walker.itemGetSprite).enabled = false;
		// A step takes 0.12 s, a jump 0.24 s and a room pan at most 0.17 s, so each ends inside the host's 0.25 s settle.
		walker.secondsToWalkStep = 0.12f;
		// Matches the 10-unit tile, so one step moves one tile.
		walker.tileDistance = 10f;
		walker.secondsToPanCamera = 0.15f;
		playerPrefab = Build.Prefab(player);

		closedDoor = Build.Obj("ClosedDoorTile");
		Build.Render(closedDoor);
		// A little larger than the camera tile under it, so a ray meets the closed door first.
		Build.Box(closedDoor, 12, 12, 10);
		Build.Prefab(closedDoor);
		doodad = Build.Obj("Doodad");
		Build.Render(doodad);
		Build.Prefab(doodad);

		// North, west, south, east: where the piece sits from the room's centre, which way the edge runs, and the way into the room.
		Vector3[] at = { new Vector3(0, 60), new Vector3(-80, 0), new Vector3(0, -60), new Vector3(80, 0) };
		string[] sides = { "North", "West", "South", "East" };
		doors = new GameObject[4];
		walls = new GameObject[4];
		bossPaths = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// For North, inward is (0,-1) and along is (1,0). For West, inward is (1,0) and along
			// is (0,1).
			Vector3 inward = -at[i].normalized;
			Vector3 along = new Vector3(Mathf.Abs(inward.y), Mathf.Abs(inward.x));
			// The north and south edges span 16 tiles (160), the west and east edges 12 tiles
			// (120).
			float length = i % 2 == 0 ? 160f : 120f;
			walls[i] = Edge(sides[i] + "Wall", along, inward, length, false);
			doors[i] = Edge(sides[i] + "Door", along, inward, length, true);
			// Built the same way as the doors; they differ only by name.
			bossPaths[i] = Edge(sides[i] + "BossPath", along, inward, length, true);
		}

		// Has no contents, so it is made a prefab at once. The rooms below get their contents
		// first.
		emptyRoom = Build.Prefab(Room<EmptyRoom>("EmptyRoom"));
		startingRoom = Room<EmptyRoom>("StartingRoom");
		// The player starts on (5, 5) from the centre. Two tiles up, a left-facing jump pad lies two
		// steps left (it carries the player over itself) and the block two steps right, clear of
		// the door lanes (x or y of +-5).
		JumpPad(startingRoom.transform, -15, 25, JumpLeftLayer);
		// Tagged PushableTile on the walkable layer.
		GameObject block = Build.Obj("PushableBlock", startingRoom.transform, 25, 25, 0, "PushableTile", WalkableLayer);
		Build.Render(block);
		Build.Box(block);
		Build.Add<PushableTile>(block);
		GameObject doodads = Build.Obj("DynamicDoodads", startingRoom.transform);
		DynamicDoodads scatter = Build.Add<DynamicDoodads>(doodads);
		scatter.possibleDoodadTiles = new[] { doodad };
		scatter.intensityPercent = 50;
		// One spot in each corner: (-65,45), (65,45), (-65,-45) and (65,-45), one tile in from
		// both walls.
		for (int i = 0; i < 4; i++) Build.Obj("DoodadSpot", doodads.transform, i % 2 == 0 ? -65 : 65, i < 2 ? 45 : -45, 1);
		Build.Prefab(startingRoom);

		teleportRoom = Room<TeleportRoom>("TeleportRoom");
		GameObject pad = Build.Obj("TeleportTile", teleportRoom.transform, -35, -25, 0, "TeleportTile", WalkableLayer);
		Build.Render(pad);
		Build.Box(pad);
		TeleportTile teleport = Build.Add<TeleportTile>(pad);
		// The tile and its room refer to each other.
		teleport.room = teleportRoom.GetComponent<TeleportRoom>();
		teleportRoom.GetComponent<TeleportRoom>().teleportTile = teleport;
		Build.Prefab(teleportRoom);

		monsterRoom = Room<MonsterRoom>("MonsterRoom");
		monsterRoom.GetComponent<MonsterRoom>().monsterNPC = Monster(monsterRoom);
		Build.Prefab(monsterRoom);
		bossRoom = Room<BossRoom>("BossRoom");
		bossRoom.GetComponent<BossRoom>().monsterNPC = Monster(bossRoom);
		Build.Prefab(bossRoom);
	}

	/// <summary>
	/// The piece on one edge of a room: a wall, or the wall with a two-tile gap holding the door's
	/// two camera tiles on its own room's side.
	/// </summary>
	static GameObject Edge(string name, Vector3 along, Vector3 inward, float length, bool door)
	{
		GameObject root = Build.Obj(name);
		if (!door)
		{
			Wall(root, Vector3.zero, along, inward, length);
			return Build.Prefab(root);
		}
		DoorSetup setup = Build.Add<DoorSetup>(root);
		// s = -1 first, so cameraTile1 is the tile on the negative side along the edge.
		for (int s = -1; s <= 1; s += 2)
		{
			GameObject part = Build.Obj("Wall", root.transform);
			Wall(part, along * s * (length + 20f) / 4f, along, inward, (length - 20f) / 2f);
			Vector3 p = along * s * 5f + inward * 5f;
			GameObject tile = Build.Obj("CameraTile", root.transform, p.x, p.y, 0, "CameraTile", WalkableLayer);
			Build.Box(tile);
			CameraTile camera = Build.Add<CameraTile>(tile);
			camera.closedDoorTile = closedDoor;
			if (s < 0) setup.cameraTile1 = camera;
			else setup.cameraTile2 = camera;
		}
		return Build.Prefab(root);
	}

	/// <summary>A thin blocking strip on the edge line, so the tiles either side stay clear of it.</summary>
	static void Wall(GameObject go, Vector3 position, Vector3 along, Vector3 inward, float length)
	{
		go.transform.localPosition = position;
		Build.Render(go);
		// Worked: a full north wall is 160 by 2, and a north half is 70 by 2.
		Vector3 size = along * length + new Vector3(Mathf.Abs(inward.x), Mathf.Abs(inward.y)) * 2f;
		Build.Box(go, size.x, size.y, 10);
	}

	/// <summary>
	/// Returns the room before it is made a prefab, so callers add contents and then call
	/// Build.Prefab.
	/// </summary>
	public static GameObject Room<T>(string name) where T : RoomManager, new()
	{
		GameObject room = Build.Obj(name);
		T manager = Build.Add<T>(room);
		// Monster and boss rooms shut their doors behind the player until the battle is won.
		manager.doorsOpen = !(manager is MonsterRoom || manager is BossRoom);
		if (!manager.doorsOpen)
		{
			manager.closeDoorsPFX = Build.Effect("DoorsClosePFX");
			manager.openDoorsPFX = Build.Effect("DoorsOpenPFX");
		}
		return room;
	}

	static void JumpPad(Transform room, float x, float y, int layer)
	{
		// The layer alone sets which way the pad throws; the pad has no tag.
		GameObject pad = Build.Obj("JumpPad", room, x, y, 0, null, layer);
		Build.Render(pad);
		Build.Box(pad);
	}

	static MonsterNPC Monster(GameObject room)
	{
		// The faced layer is what Select finds. Placed at (25,25) from the room's centre.
		GameObject go = Build.Obj("MonsterNPC", room.transform, 25, 25, 0, "MonsterNPC", FacedLayer);
		Build.Box(go);
		MonsterNPC npc = Build.Add<MonsterNPC>(go);
		npc.sprite = Build.Sprite(go, "idle");
		npc.battleStartPFX = Build.Effect("BattleStartPFX");
		npc.smallChestObject = RoomContents.smallChest;
		npc.percentChanceForSmallChest = 50;
		return npc;
	}

	/// <summary>The "Test Overworld Map" scene.</summary>
	public static void Overworld()
	{
		GameObject cam = Scenes.Camera(0, 0, "MapCamera");
		cam.name = "MapCamera";
		Transform c = cam.transform;

		MapStatsGUI stats = Build.Add<MapStatsGUI>(cam);
		stats.moveSpeed = 80f;
		stats.autoPopupLength = 2f;
		// The panel starts at the idle spot and slides 40 units up to the active one; Status
		// measures how far out it is from these two.
		stats.idlePosition = Build.Obj("StatsIdle", c, -40, -90, 10).transform;
		stats.activePosition = Build.Obj("StatsActive", c, -40, -50, 10).transform;
		stats.mapGuiObject = Build.Obj("StatsPanel", c, -40, -90, 10);
		Transform panel = stats.mapGuiObject.transform;
		stats.hpText = Build.Text("HP", panel, -30, 5);
		stats.maxhpText = Build.Text("MaxHP", panel, -20, 5);
		stats.jpText = Build.Text("JP", panel, -30, -5);
		stats.maxjpText = Build.Text("MaxJP", panel, -20, -5);
		stats.coinsText = Build.Text("Coins", panel, 30, 0);
		stats.maxHpBar = Icon("MaxHpBar", panel, 0, 5);
		stats.hpBar = Icon("HpBar", panel, 0, 5);
		stats.maxJpBar = Icon("MaxJpBar", panel, 0, -5);
		stats.jpBar = Icon("JpBar", panel, 0, -5);

		MapMenuGUI menu = Build.Add<MapMenuGUI>(cam);
		menu.emptySprite = emptySprite;
		menu.activeLocation = Build.Obj("MenuActive", c, 0, 0, 5).transform;
		menu.hiddenLocation = Build.Obj("MenuHidden", c, 0, 200, 5).transform;
		menu.mapMenuObject = Build.Obj("MapMenu", c, 0, 200, 5);
		Transform m = menu.mapMenuObject.transform;
		menu.characterFaceIcon = Icon("Face", m, -70, 45);
		menu.characterNameText = Build.Text("CharacterName", m, -50, 45);
		menu.AttackStatText = Build.Text("Attack", m, -60, 25);
		menu.DefenseStatText = Build.Text("Defense", m, -60, 15);
		menu.PreparationStatText = Build.Text("Preparation", m, -60, 5);
		menu.SpeedStatText = Build.Text("Speed", m, -60, -5);
		menu.DescriptionText = Build.Text("Description", m, 0, -50);
		menu.weaponsSubmenuIconPosition = Build.Obj("WeaponsTab", m, 0, 45).transform;
		menu.itemsSubmenuIconPosition = Build.Obj("ItemsTab", m, 20, 45).transform;
		menu.relicsSubmenuIconPosition = Build.Obj("RelicsTab", m, 40, 45).transform;
		menu.submenuHighlightIcon = Icon("TabHighlight", m, 0, 45);
		menu.activeSubmenuPosition = Build.Obj("PageActive", m, 20, 0).transform;
		menu.hiddenSubmenuPosition = Build.Obj("PageHidden", m, 20, 300).transform;
		menu.weaponSubmenu = Page("Weapons", m);
		menu.itemSubmenu = Page("Items", m);
		menu.relicSubmenu = Page("Relics", m);
		// Four weapon slots and five item slots. The fields are set by name ("weapon1icon" and so
		// on), so renaming them in MapMenuGUI breaks this. Weapon rows sit at y 20, 5, -10 and
		// -25.
		for (int i = 1; i <= 5; i++)
		{
			if (i <= 4)
			{
				Build.Set(menu, "weapon" + i + "icon", Icon("Weapon" + i, menu.weaponSubmenu.transform, -30, 35 - 15 * i));
				Build.Set(menu, "weapon" + i + "nameText", Build.Text("Weapon" + i + "Name", menu.weaponSubmenu.transform, -15, 35 - 15 * i));
			}
			Build.Set(menu, "item" + i + "icon", Icon("Item" + i, menu.itemSubmenu.transform, -30, 35 - 12 * i));
			Build.Set(menu, "item" + i + "nameText", Build.Text("Item" + i + "Name", menu.itemSubmenu.transform, -15, 35 - 12 * i));
		}
		menu.relicObjects = new GameObject[20];
		// Five columns by four rows, 12 apart. Relic 7 is at (-6, 8).
		for (int i = 0; i < 20; i++) menu.relicObjects[i] = Icon("Relic" + i, menu.relicSubmenu.transform, -30 + 12 * (i % 5), 20 - 12 * (i / 5));

		GameObject nameDescGo = Build.Obj("NameDescGUI", c);
		NameDescGUI nameDesc = Build.Add<NameDescGUI>(nameDescGo);
		nameDesc.activePos = Build.Obj("NameDescActive", nameDescGo.transform, 0, -30, 3).transform;
		nameDesc.hiddenPos = Build.Obj("NameDescHidden", nameDescGo.transform, 0, -200, 3).transform;
		nameDesc.nameDescObject = Build.Obj("NameDescPanel", nameDescGo.transform, 0, -200, 3);
		nameDesc.nameText = Build.Text("SelectionName", nameDesc.nameDescObject.transform, 0, 5);
		nameDesc.descText = Build.Text("SelectionDescription", nameDesc.nameDescObject.transform, 0, -5);

		GameObject throwawayGo = Build.Obj("ThrowawayGUI", c);
		ThrowawayGUI throwaway = Build.Add<ThrowawayGUI>(throwawayGo);
		throwaway.nameDescGui = nameDesc;
		throwaway.emptySpriteMat = emptySprite;
		throwaway.activePos = Build.Obj("ThrowawayActive", throwawayGo.transform, 0, 10, 4).transform;
		throwaway.hiddenPos = Build.Obj("ThrowawayHidden", throwawayGo.transform, 0, 200, 4).transform;
		throwaway.throwawayObject = Build.Obj("ThrowawayPanel", throwawayGo.transform, 0, 200, 4);
		Transform t = throwaway.throwawayObject.transform;
		Build.Text("ThrowawayTitle", t, 0, 20, "Throw one away");
		throwaway.iconObjects = new GameObject[6];
		// Six slots, from x -50 to 50, 20 apart.
		for (int i = 0; i < 6; i++) throwaway.iconObjects[i] = Icon("Slot" + i, t, -50 + 20 * i, 0);
		throwaway.highlightCircle = Icon("SlotHighlight", t, -50, 0);
		throwaway.itemBorder = Icon("ItemBorder", t, 0, 0);
		throwaway.weaponBorder = Icon("WeaponBorder", t, 0, 0);

		GameObject announceGo = Build.Obj("AnnouncementGUI", c);
		AnnouncementGUI announce = Build.Add<AnnouncementGUI>(announceGo);
		announce.transitionTime = 0.3f;
		announce.activePos = Build.Obj("AnnouncementActive", announceGo.transform, 0, 40, 2).transform;
		announce.hiddenPos = Build.Obj("AnnouncementHidden", announceGo.transform, -200, 40, 2).transform;
		announce.announcementObject = Build.Obj("AnnouncementBanner", announceGo.transform, -200, 40, 2);
		announce.topText = Build.Text("AnnouncementTop", announce.announcementObject.transform, 0, 5);
		announce.bottomText = Build.Text("AnnouncementBottom", announce.announcementObject.transform, 0, -5);

		GameObject generator = Build.Obj("Region_Layout_Generator", null, 0, 0, 0, "Region_Layout_Generator");
		RegionLayoutGenerator layout = Build.Add<RegionLayoutGenerator>(generator);
		RoomDataStorage storage = Build.Add<RoomDataStorage>(generator);
		layout.roomData = storage;
		layout.branchFrequency = 1;
		layout.emptyRoomRange = new Vector2(2, 5);
		storage.monsterRoomRange = new Vector2(2, 4);
		storage.freebieRoomRange = new Vector2(1, 3);
		storage.possibleEmptyRooms = new[] { emptyRoom };
		storage.possibleStartingRooms = new[] { startingRoom };
		storage.possibleMonsterRooms = new[] { monsterRoom };
		storage.possibleBossRooms = new[] { bossRoom };
		storage.possibleTeleportRooms = new[] { teleportRoom };
		storage.possibleFreebieRooms = new[] { RoomContents.freebieRoom };
		storage.possibleArmoryRooms = new[] { RoomContents.armoryRoom };
		storage.possibleShopRooms = new[] { RoomContents.shopRoom };
		storage.possibleBonusRooms = new[] { RoomContents.bonusRoom };
		// Index order N, W, S, E, as in the at and sides arrays.
		storage.northDoor = doors[0]; storage.westDoor = doors[1]; storage.southDoor = doors[2]; storage.eastDoor = doors[3];
		storage.northWall = walls[0]; storage.westWall = walls[1]; storage.southWall = walls[2]; storage.eastWall = walls[3];
		storage.northBossPath = bossPaths[0]; storage.westBossPath = bossPaths[1]; storage.southBossPath = bossPaths[2]; storage.eastBossPath = bossPaths[3];
		// FindGameObjectWithTag returns null if no object has the tag, and then GetComponent
		// throws, so that object must already be in the scene.
		storage.regionBattleData = GameObject.FindGameObjectWithTag("Region_Battle_Data").GetComponent<RegionBattleData>();
	}

	static GameObject Icon(string name, Transform parent, float x, float y)
	{
		GameObject go = Build.Obj(name, parent, x, y);
		Build.Render(go);
		return go;
	}

	static GameObject Page(string title, Transform menu)
	{
		GameObject page = Build.Obj(title + "Page", menu, 20, 300);
		Build.Text(title + "Title", page.transform, 0, 35, title);
		return page;
	}

	/// <summary>On the map: the player's tile, facing and room, an open menu or picker, and the stats panel.</summary>
	public static void Status(StringBuilder s)
	{
		GameObject playerGo = GameObject.FindGameObjectWithTag("Player");
		DumbWalkingCode walker = playerGo == null ? null : playerGo.GetComponent<DumbWalkingCode>();
		// Writes nothing when there is no map player.
		if (walker == null) return;
		Vector3 p = walker.transform.position;
		// A null room prints "-".
		RoomManager room = Build.Get(walker, "currentRoom") as RoomManager;
		GameObject cam = GameObject.FindGameObjectWithTag("MapCamera");
		s.AppendFormat(CultureInfo.InvariantCulture, "map: player ({0:0.#}, {1:0.#}) room {2}, {3}, facing {4}, camera ({5:0.#}, {6:0.#})", p.x, p.y,
			room == null ? "-" : room.ReturnRoomNumber().ToString(), Build.Get(walker, "state"), Build.Get(walker, "lastDirection"),
			cam.transform.position.x, cam.transform.position.y);
		if (room != null)
		{
			// What the screen shows in the room: its kind, the things on it that can be faced, and the tiles that act when stepped on or pushed.
			s.Append(", a ").Append(room.GetType().Name).Append(", doors");
			foreach (CameraTile tile in (System.Collections.Generic.List<CameraTile>)Build.Get(room, "cameraTiles"))
			{
				Vector3 d = tile.transform.position - room.transform.position;
				// Edge camera tiles sit at ±75 in x for east and west doors and at ±55 in y for
				// north and south. Each door has two tiles, so only one is printed: the upper one
				// for east and west, the right one for north and south. For North, (5,55) prints "
				// N" and (-5,55) is skipped.
				string side = Mathf.Abs(d.x) > 70 ? (d.x > 0 ? " E" : " W") : (d.y > 0 ? " N" : " S");
				if (Mathf.Abs(d.x) > 70 ? d.y > 0 : d.x > 0) s.Append(side);
			}
			if (!room.AreDoorsOpen()) s.Append(" (shut)");
			foreach (GameObject go in Engine.AllObjects())
			{
				Vector3 d = go.transform.position - room.transform.position;
				// && binds tighter than ||: faced things, and walkable tiles other than camera
				// tiles, report their tag. Layers 15-18 are jump pads, with direction layer - 15.
				string thing = go.layer == FacedLayer || go.layer == WalkableLayer && go.tag != "CameraTile" ? go.tag
					: go.layer >= 15 && go.layer <= 18 ? "JumpPad " + (MapEnum.CardinalDirection)(go.layer - 15) : null;
				// Only things with a collider, inside the room's 80 by 60 half-size.
				if (thing != null && go.GetComponent<Collider>() != null && Mathf.Abs(d.x) < 80 && Mathf.Abs(d.y) < 60)
					s.AppendFormat(CultureInfo.InvariantCulture, ", {0} at ({1:0.#}, {2:0.#})", thing, go.transform.position.x, go.transform.position.y);
			}
		}
		MapMenuGUI menu = cam.GetComponent<MapMenuGUI>();
		// State is compared by its name.
		if (Build.Get(menu, "state").ToString() == "Active")
		{
			object page = Build.Get(menu, "submenu");
			s.Append(", menu open: ").Append(page);
			// The Relics page shows icons only: name the ones it shows.
			if (page.ToString() == "Relics")
				s.Append(" (").Append(string.Join(", ", menu.relicObjects.Select(o => o.renderer.sharedMaterial).Where(m => m != menu.emptySprite).Select(m => m.name))).Append(')');
		}
		ThrowawayGUI picker = cam.GetComponentsInChildren<ThrowawayGUI>()[0];
		object mode = Build.Get(picker, "mode");
		if (mode.ToString() != "Hidden") s.Append(", picker open: ").Append(mode).Append(" slot ").Append(Build.Get(picker, "selection"));
		MapStatsGUI stats = cam.GetComponent<MapStatsGUI>();
		float span = Vector3.Distance(stats.idlePosition.position, stats.activePosition.position);
		// 1 at the active spot and 0 at the idle one. With a 40-unit span, a panel 20 units from
		// active gives 0.5, "50% out". The 0.999 and 0.001 cutoffs absorb float error.
		float out_ = 1f - Vector3.Distance(stats.mapGuiObject.transform.position, stats.activePosition.position) / span;
		s.AppendFormat(CultureInfo.InvariantCulture, ", stats panel {0} (HP {1}/{2} JP {3}/{4} coins {5})\n",
			out_ >= 0.999f ? "out" : out_ <= 0.001f ? "in" : Mathf.RoundToInt(out_ * 100) + "% out",
			stats.hpText.text, stats.maxhpText.text, stats.jpText.text, stats.maxjpText.text, stats.coinsText.text);
	}
}

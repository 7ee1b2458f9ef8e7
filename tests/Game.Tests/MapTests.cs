using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: title, Controls, the generated region, walking, the map menu and the stats panel.</summary>
public class MapTests
{
	const string North = "abcdfghl", West = "abcfeijm", South = "abdegikn", East = "acdehjko";

	static GameObject Named(string name) { return Engine.AllObjects().FirstOrDefault(go => go.name == name); }
	static Vector3 PlayerAt() { return Play.Find<DumbWalkingCode>().transform.position; }
	static Vector3 CameraAt() { return GameObject.FindGameObjectWithTag("MapCamera").transform.position; }
	static RoomManager Room(int n) { return Engine.AllObjects().Select(go => go.GetComponent<RoomManager>()).First(r => r != null && r.ReturnRoomNumber() == n); }
	static string Code(string field) { return (string)Build.Get(Play.Find<RoomDataStorage>(), field); }
	static string[] Times(string command, int n) { return Enumerable.Repeat(command, n).ToArray(); }
	static string Key(Vector2 p) { return (p.x + 0f) + "," + (p.y + 0f); }
	static void At(float x, float y, Vector3 p) { Assert.Equal((x, y), ((float)System.Math.Round(p.x, 2), (float)System.Math.Round(p.y, 2))); }

	/// <summary>The first floor whose room 12 has a north door into a room of that type, walked up into it.</summary>
	static Play IntoNorthRoom(char type)
	{
		for (int seed = 1; ; seed++)
		{
			Play p = new Play(seed).ToGauntlet();
			if (North.IndexOf(Code("shapesCode")[12]) >= 0 && Code("typesCode")[7] == type) return p.Type(Times("up", 6));
		}
	}

	[Theory]
	[InlineData("up,wait 0.5,up,up", 0f, false)] // the press in the first half second is ignored; up wraps Quit to Start
	[InlineData("wait 0.5,down", -15f, true)] // down wraps Start to Quit
	public void TitleMenuWrapsAndConfirms(string moves, float flameY, bool quits)
	{
		Play p = new Play().Type(moves.Split(','));
		Assert.Equal(flameY, Named("HighlightFlame").transform.position.y);
		p.Type("select", "wait 3");
		Assert.Equal(quits, p.host.Quit);
		if (!quits) Assert.Equal("Controls", p.host.Scene);
	}

	[Theory]
	[InlineData(GauntletStarter.GameMode.RealGame, "Test Overworld Map")]
	[InlineData(GauntletStarter.GameMode.BattleTest, "TheGauntlet")]
	public void ControlsSelectStartsTheChosenMode(GauntletStarter.GameMode mode, string scene)
	{
		Play p = new Play(1, mode).ToGauntlet();
		Assert.Equal(scene, p.host.Scene);
		bool realGame = mode == GauntletStarter.GameMode.RealGame;
		Assert.Equal(realGame, Play.Find<DumbWalkingCode>() != null);
		Assert.Equal(!realGame, Play.Find<RegionBattleData>().testMode);
		// The overworld plays the region's song; the battle test fights the test encounter.
		if (realGame) Assert.Contains("song: Forest", p.host.Status());
		else Assert.Equal(new[] { "Bat(Clone)", "Slime(Clone)" }, Engine.AllObjects().Where(go => go.GetComponent<Enemy>() != null).Select(go => go.name).OrderBy(n => n));
	}

	[Fact]
	public void RegionBuildsTheFloorFromOnePrefabOfEachTypeAndStartsInRoom12()
	{
		Play p = new Play(5).ToGauntlet();
		p.NoErrors();
		string shapes = Code("shapesCode"), types = Code("typesCode");
		GameObject[] prefabs = { MapContent.emptyRoom, MapContent.teleportRoom, MapContent.bossRoom, MapContent.startingRoom,
			RoomContents.freebieRoom, MapContent.monsterRoom, RoomContents.armoryRoom, RoomContents.shopRoom, RoomContents.bonusRoom };
		List<RoomManager> rooms = Engine.AllObjects().Select(go => go.GetComponent<RoomManager>()).Where(r => r != null).ToList();
		Assert.Equal(shapes.Count(c => c != 'q'), rooms.Count);
		foreach (RoomManager room in rooms)
		{
			int n = room.ReturnRoomNumber();
			At(160 * (n % 5), -120 * (n / 5), room.transform.position);
			Assert.Equal(prefabs[types[n] - 'a'].name + "(Clone)", room.name);
		}
		Assert.Contains("map: player (325, -235) room 12, Mobile, facing Down, camera (320, -240)", p.host.Status());
	}

	/// <summary>
	/// Over many floors: doors on facing sides agree and never lead off the board or into a blank;
	/// each exit gets a door (a boss path next to the boss) and each other side a wall; there is one
	/// start (room 12), boss, armory, shop and bonus room; and every room can be reached from room 12
	/// through doors and teleport pairs.
	/// </summary>
	[Fact]
	public void EveryFloorIsConsistentAndFullyReachable()
	{
		string[] sides = { "North", "West", "South", "East" };
		int[] step = { -5, -1, 5, 1 };
		Vector3[] edge = { new Vector3(0, 60), new Vector3(-80, 0), new Vector3(0, -60), new Vector3(80, 0) };
		for (int seed = 1; seed <= 210; seed++)
		{
			new Play(seed).Type("wait 0.5", "select", "wait 3", "select", "wait 1.1");
			Assert.Empty(Engine.errors);
			string shapes = Code("shapesCode"), types = Code("typesCode");
			int boss = types.IndexOf('c');
			HashSet<string> pieces = new HashSet<string>(Engine.AllObjects().Select(go => go.name + Key(go.transform.position)));
			Dictionary<int, int> links = Engine.AllObjects().Select(go => go.GetComponent<TeleportTile>()).Where(t => t != null)
				.ToDictionary(t => t.room.ReturnRoomNumber(), t => t.linkedTile.room.ReturnRoomNumber());
			Assert.Equal(12, types.IndexOf('d'));
			foreach (char type in "cdghi") Assert.Equal(1, types.Count(c => c == type));
			HashSet<int> reached = new HashSet<int> { 12 };
			Queue<int> queue = new Queue<int>(reached);
			while (queue.Count > 0)
			{
				int room = queue.Dequeue();
				List<int> next = new List<int>();
				for (int i = 0; i < 4; i++)
				{
					bool exit = (new[] { North, West, South, East })[i].IndexOf(shapes[room]) >= 0;
					int neighbour = room + step[i];
					bool onBoard = i % 2 == 0 ? neighbour >= 0 && neighbour < 25 : neighbour / 5 == room / 5 && neighbour >= 0;
					if (exit) Assert.True(onBoard && shapes[neighbour] != 'q' && (new[] { South, East, North, West })[i].IndexOf(shapes[neighbour]) >= 0, "seed " + seed + " room " + room + " " + sides[i]);
					if (exit) next.Add(neighbour);
					string piece = exit ? (boss == room || boss == neighbour ? "BossPath" : "Door") : "Wall";
					Assert.Contains(sides[i] + piece + "(Clone)" + Key(new Vector3(160 * (room % 5), -120 * (room / 5)) + edge[i]), pieces);
				}
				if (links.ContainsKey(room)) next.Add(links[room]);
				foreach (int neighbour in next) if (reached.Add(neighbour)) queue.Enqueue(neighbour);
			}
			Assert.True(shapes.Count(c => c != 'q') == reached.Count, "seed " + seed + ": rooms not reached from room 12");
		}
	}

	[Fact]
	public void WalkingStepsOneTileAndCrossingADoorPansTheCamera()
	{
		Play p = IntoNorthRoom('a');
		At(325, -175, PlayerAt());
		At(320, -120, CameraAt());
		p.Type("down");
		At(325, -185, PlayerAt());
		At(320, -240, CameraAt());
		Assert.Contains("room 12", p.host.Status());
	}

	[Theory]
	[InlineData("up,up,up,up,up,hold left 2,up", 245, -185, 345)] // walls stop the player at the room's corner
	[InlineData("up,up,left,left,right", 295, -215, 345)] // the left-facing pad jumps the player over it, and blocks from its far side
	[InlineData("up,up,right,hold right 1.5,right", 335, -215, 345)] // pushing under two seconds moves nothing
	[InlineData("up,up,right,hold right 2.2,wait 1,right,hold right 2.2,wait 1", 345, -215, 355)] // then the block slides one tile, once
	public void StartRoomWallsJumpPadAndBlock(string commands, float x, float y, float blockX)
	{
		Play p = new Play(1).ToGauntlet().Type(commands.Split(','));
		At(x, y, PlayerAt());
		At(blockX, -215, Named("PushableBlock").transform.position);
		Assert.Contains("room 12", p.host.Status());
		p.NoErrors();
	}

	[Fact]
	public void StartRoomScattersDoodadsOnItsSpots()
	{
		int placed = 0, floors = 0;
		for (int seed = 1; seed <= 4; seed++, floors++)
		{
			new Play(seed).ToGauntlet();
			Vector3[] spots = Named("StartingRoom(Clone)").GetComponentsInChildren<Transform>().Where(t => t.name == "DoodadSpot").Select(t => t.position).ToArray();
			GameObject[] doodads = Engine.AllObjects().Where(go => go.name == "Doodad(Clone)").ToArray();
			Assert.All(doodads, d => Assert.Contains(d.transform.position, spots));
			placed += doodads.Length;
		}
		Assert.InRange(placed, 1, 4 * floors - 1);
	}

	[Fact]
	public void MonsterRoomShutsItsDoorsUntilItIsCleared()
	{
		Play p = IntoNorthRoom('f');
		At(325, -165, PlayerAt()); // the entering step carries the player two tiles in
		p.Type("wait 0.5", "down");
		At(325, -165, PlayerAt());
		Assert.NotNull(Named("ClosedDoorTile(Clone)"));
		Room(7).RoomComplete();
		p.Type("wait 0.1", "down", "down", "up");
		Assert.Null(Named("ClosedDoorTile(Clone)"));
		At(325, -175, PlayerAt()); // back in without a jump, and the doors stay open
		p.Type("wait 0.5", "down");
		At(325, -185, PlayerAt());
	}

	[Fact]
	public void TeleportTileCarriesThePlayerToItsPartnerAndPansThere()
	{
		Play p = IntoNorthRoom('b');
		TeleportTile tile = Room(7).GetComponent<TeleportRoom>().ReturnTeleportTile();
		p.Type("up", "up", "up", "left", "left", "left", "left", "wait 1");
		Vector3 partner = tile.linkedTile.transform.position;
		At(partner.x, partner.y, PlayerAt());
		At(tile.linkedTile.room.transform.position.x, tile.linkedTile.room.transform.position.y, CameraAt());
		Assert.Contains("room " + tile.linkedTile.room.ReturnRoomNumber() + ",", p.host.Status());
		// Locked there, as a faced NPC's Select does, the player stays on the partner tile.
		Play.Find<DumbWalkingCode>().Lock();
		At(partner.x, partner.y, PlayerAt());
	}

	[Fact]
	public void MapMenuCyclesItsPagesAndShiftSlidesTheStatsPanel()
	{
		Play p = new Play(1).ToGauntlet();
		string[] pages = { "Weapons", "Items", "Relics", "Weapons", "Relics" };
		string[] keys = { "cancel", "right", "right", "right", "left" };
		for (int i = 0; i < keys.Length; i++)
		{
			p.Type(keys[i]);
			Assert.Contains("menu open: " + pages[i], p.host.Status());
		}
		p.Type("up", "cancel");
		string status = p.host.Status();
		Assert.DoesNotContain("menu open", status);
		Assert.Contains("player (325, -235) room 12, Mobile", status);
		p.Type("wait 1", "hold shift 1");
		Assert.Contains("% out", p.host.Status());
		p.Type("wait 1");
		Assert.Contains("stats panel in", p.host.Status());
		p.NoErrors();
	}
}

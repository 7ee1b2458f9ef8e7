using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs more than one scene hands on, built once a run, and the objects of the Controls
/// scene that live through every later load.
/// </summary>
public static class Content
{
	public static GameObject sceneTransition;
	public static GameObject confirmPyre;

	public static void Build(GauntletStarter.GameMode mode)
	{
		GameObject fader = global::Build.Obj("SceneTransition");
		global::Build.Render(fader);
		SceneTransitionAnimation transition = global::Build.Add<SceneTransitionAnimation>(fader);
		// Loads the next level before GauntletStarter's 1 s Invokes and is still fading back when they fire.
		transition.transitionTime = 0.6f;
		sceneTransition = global::Build.Prefab(fader);
		confirmPyre = global::Build.Effect("ConfirmPyre", 1f);
		BattleContent.BuildPrefabs();
		RoomContents.BuildPrefabs();
		MapContent.BuildPrefabs();
	}

	/// <summary>Player_Instance_Data, Region_Battle_Data, DatabaseOfEverything and Jukebox_Manager.</summary>
	public static void Persistent()
	{
		GameObject player = Kept("PlayerInstanceData", "Player_Instance_Data");
		PlayerSetup(global::Build.Add<PlayerInstanceData>(player));

		GameObject region = Kept("RegionBattleData", "Region_Battle_Data");
		BattleContent.Region(global::Build.Add<RegionBattleData>(region));

		GameObject database = Kept("DatabaseOfEverything", "DatabaseOfEverything");
		RoomContents.Databases(database);

		GameObject jukebox = Kept("JukeboxManager", "Jukebox_Manager");
		global::Build.Audio(jukebox);
		global::Build.Add<JukeboxManager>(jukebox).songs = new[] { global::Build.Clip("Forest"), global::Build.Clip("BossBattle") };
	}

	static GameObject Kept(string name, string tag)
	{
		GameObject go = global::Build.Obj(name, null, 0, 0, 0, tag);
		global::Build.Add<DontDestroyOnLoad>(go);
		return go;
	}

	/// <summary>The run's starting state, as the Inspector would hold it.</summary>
	static void PlayerSetup(PlayerInstanceData data)
	{
		data.hp = data.maxHp = 30;
		data.jp = data.maxJp = 10;
		data.atk = 2;
		data.def = 1;
		data.prep = 1;
		data.coins = 5;
		data.weapons = new List<GameObject>(BattleContent.startingWeapons);
		data.characterSprite = global::Build.Mat("TownGuard");
		data.characterFaceIcon = global::Build.Mat("TownGuardFace");
		data.characterName = "Town Guard";
	}
}

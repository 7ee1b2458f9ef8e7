using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The region's battles: which monsters and bosses can be met, and the battle rig they are fought
/// in. Kept through level loads; every BattleManager reports to it from Start.
/// </summary>
public class RegionBattleData : MonoBehaviour {

	[System.Serializable]
	public class Encounter
	{
		public Material npcSpriteMaterial;
		public List<GameObject> monsters = new List<GameObject>();
		public Material battleBackground;
	}

	// True until GauntletStarter.SetEverythingToRealGameMode, so a battle scene on its own fights
	// the test encounter.
	public bool testMode = true;

	public Encounter[] possibleEncounters;
	public Encounter[] possibleBosses;

	// Root object whose child holds the BattleManager.
	public GameObject battlePrefab;

	public Encounter testEncounter;

	private Encounter currentEncounter;
	private MonsterNPC currentNPC;
	private bool currentSongKept;

	public int RollForNewEncounterNumber () {
		return Random.Range(0, possibleEncounters.Length);
	}

	public int RollForNewBossNumber () {
		return Random.Range(0, possibleBosses.Length);
	}

	/// <summary>
	/// Boss battles draw from possibleBosses. keepCurrentSong is false when the caller has already
	/// switched the music, so EndGameBattle has to put the region's song back.
	/// </summary>
	public void StartGameBattle (int encounterNumber, MonsterNPC npc, bool bossBattle, bool keepCurrentSong) {
		currentNPC = npc;
		currentSongKept = keepCurrentSong;
		if (bossBattle) {
			currentEncounter = possibleBosses[encounterNumber];
		} else {
			currentEncounter = possibleEncounters[encounterNumber];
		}
		// The new BattleManager asks for its encounter through RecieveTestBattleManager in Start.
		Instantiate(battlePrefab);
	}

	public void RecieveTestBattleManager (BattleManager battleManager) {
		if (testMode) {
			battleManager.EncounterSetup(testEncounter.monsters, testEncounter.battleBackground);
		} else {
			battleManager.SetToRealGameMode();
			battleManager.EncounterSetup(currentEncounter.monsters, currentEncounter.battleBackground);
		}
	}

	/// <summary>
	/// Called by the BattleManager after a won real battle, just before it destroys the battle.
	/// </summary>
	public void EndGameBattle () {
		if (!currentSongKept) {
			GameObject.FindGameObjectWithTag("Jukebox_Manager").SendMessage("PlaySong", "Forest");
		}
		currentNPC.BattleOver();
	}
}

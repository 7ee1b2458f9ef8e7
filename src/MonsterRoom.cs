/*
 * Rolls a regular encounter index from the region data and sets its monster NPC up with that
 * encounter.
 */
using UnityEngine;

public class MonsterRoom : RoomManager {

	public MonsterNPC monsterNPC;
	
	public override void PrepareRoom() {
		int newEncounterNumber = regionDatabase.RollForNewEncounterNumber();
		monsterNPC.SetupMonster(this, regionDatabase, regionDatabase.possibleEncounters[newEncounterNumber].npcSpriteMaterial, newEncounterNumber);
	}
}

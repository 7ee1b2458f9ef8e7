/*
 * Rolls a boss index from the region data and sets its monster NPC up as that boss.
 */
using UnityEngine;

public class BossRoom : RoomManager {

	public MonsterNPC monsterNPC;
	
	public override void PrepareRoom() {
		int newEncounterNumber = regionDatabase.RollForNewBossNumber();
		monsterNPC.SetupBoss(this, regionDatabase, regionDatabase.possibleBosses[newEncounterNumber].npcSpriteMaterial, newEncounterNumber);
	}
}

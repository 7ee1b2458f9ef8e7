using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The battles: the battle prefab, the ally, the enemies, weapons, attacks, consumables and relics.
/// </summary>
public static class BattleContent
{
	public static List<GameObject> weapons = new List<GameObject>(), startingWeapons = new List<GameObject>(), relics = new List<GameObject>(), consumables = new List<GameObject>();
	public static void BuildPrefabs() { }
	public static void Gauntlet() { }
	public static void Region(RegionBattleData region) { }
	public static void Status(StringBuilder s) { }
}

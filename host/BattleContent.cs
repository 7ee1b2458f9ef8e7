using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The battles: the battle prefab, the ally, the enemies, weapons, attacks, consumables and relics.
/// </summary>
public static class BattleContent
{
	// TEMPORARY placeholders (rooms branch) until the battle content lands.
	public static List<GameObject> weapons = new List<GameObject>(), startingWeapons = new List<GameObject>(), relics = new List<GameObject>(), consumables = new List<GameObject>();

	public static void BuildPrefabs()
	{
		weapons.Clear(); startingWeapons.Clear(); relics.Clear(); consumables.Clear();
		for (int i = 0; i < 6; i++)
		{
			GameObject w = Build.Obj("Weapon" + i);
			Weapon wep = Build.Add<Weapon>(w);
			wep.icon = Build.Mat("Weapon" + i + "Icon");
			wep.targetTag = (Weapon.TargetTag)(i % 4);
			wep.costTag = (Weapon.CostTag)(i % 5);
			weapons.Add(Build.Prefab(w));
			if (i < 2) startingWeapons.Add(w);
		}
		for (int i = 0; i < 2; i++)
		{
			GameObject r = Build.Obj("Relic" + i);
			Build.Add<Relic>(r).icon = Build.Mat("Relic" + i + "Icon");
			relics.Add(Build.Prefab(r));
			GameObject c = Build.Obj("Consumable" + i);
			Build.Add<ItemAttack>(c);
			Build.Add<Consumable>(c).icon = Build.Mat("Consumable" + i + "Icon");
			consumables.Add(Build.Prefab(c));
		}
	}
	public static void Gauntlet() { }
	public static void Region(RegionBattleData region) { }
	public static void Status(StringBuilder s) { }
}

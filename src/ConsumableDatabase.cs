/*
 * Picks a consumable prefab at random, with each entry weighted by the chance value set in the
 * inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumableDatabase : MonoBehaviour
{
	public List<ConsumableChoice> possibleConsumables;
	[System.Serializable]
	public class ConsumableChoice 
	{
		public string consumableName;
		public GameObject consumableObject;
		/// <summary>
		/// Relative weight in RollForNewConsumable; an entry with weight 0 is never drawn.
		/// </summary>
		public int chance = 1;
		private ConsumableChoice(string consumableName, GameObject consumableObject, int chance)
		{
			this.consumableName = consumableName;	
			this.consumableObject = consumableObject;
			this.chance = chance;			
		}
		public GameObject ReturnConsumableObject ()
		{
			return consumableObject;
		}
		public int ReturnChance ()
		{
			return chance;
		}
	}
	public GameObject RollForNewConsumable ()
	{
		int runningTotal = 0;
		int totalChances = 0;
		foreach (ConsumableChoice choice in possibleConsumables)
		{
			totalChances += choice.ReturnChance();
		}
		
		// The roll falls in [0, total), and the first entry whose running total passes it wins.
		// With chances 1 and 3, a roll of 0 gives the first entry and a roll of 1 to 3 gives the
		// second. An empty list or all-zero chances ends at null.
		int diceRoll = Random.Range(0,totalChances);
		for (int i = 0; i<possibleConsumables.Count; i++)
		{
			ConsumableChoice choice = possibleConsumables[i];
			runningTotal += choice.ReturnChance();
			if (diceRoll < runningTotal)
			{
				return choice.ReturnConsumableObject();
			}
		}
		return null;
	}	
}

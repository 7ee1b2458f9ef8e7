/*
 * Draws a random pickup prefab by weight, either for the field, where a share of rolls yields
 * nothing, or for a shop, where coins are left out.
 */
using UnityEngine;

public class PickupDatabase : MonoBehaviour
{
	[System.Serializable]
	public class Pickup 
	{
		public string pickupName;
		public PickupType type; 
		public GameObject pickupObject;
		public int chance;
		
		private Pickup(string pickupName, PickupType type, GameObject pickupObject, int chance)
		{
			this.pickupName = pickupName;
			this.type = type;
			this.pickupObject = pickupObject;
			this.chance = chance;
		}
		public GameObject ReturnPickupObject ()
		{
			return pickupObject;
		}
		public int ReturnChance ()
		{
			return chance;
		}
		public PickupType ReturnType ()
		{
			return type;
		}
	}
	public enum PickupType {Food, Drink, Coin};
	public Pickup[] possiblePickups;
    /// <summary>
    /// Weight of getting nothing from RollForNewPickup, counted ahead of every pickup.
    /// </summary>
    public int chanceOfNothing = 1;
	public GameObject RollForNewPickup ()
	{
		int runningTotal = 0;
		int totalChances = chanceOfNothing;
		foreach (Pickup pickup in possiblePickups)
		{
			totalChances += pickup.ReturnChance();
		}
		
		int diceRoll = Random.Range(0,totalChances);
		// The nothing share comes first in the walk. With chanceOfNothing 1, food 2 and coin 1,
		// the total is 4: a roll of 0 gives null, 1 or 2 gives food, and 3 gives the coin.
		runningTotal += chanceOfNothing;
		if (diceRoll < runningTotal)
		{
			return null;
		}
		for (int i = 0; i<possiblePickups.Length; i++)
		{
			Pickup pickup = possiblePickups[i];
			runningTotal += pickup.ReturnChance();
			if (diceRoll < runningTotal)
			{
				return pickup.ReturnPickupObject();
			}
		}
		return null;
	}
	public GameObject RollForNewShopPickup ()
	{
		int runningTotal = 0;
		int totalChances = 0;
		foreach (Pickup pickup in possiblePickups)
		{
			// Coins are left out of both the total and the walk, so shop rolls land only on food
			// or drink, with no empty outcome while some non-coin weight exists.
			if (pickup.ReturnType() != PickupDatabase.PickupType.Coin)
			{
				totalChances += pickup.ReturnChance();		
			}
		}
		
		int diceRoll = Random.Range(0,totalChances);
		for (int i = 0; i<possiblePickups.Length; i++)
		{
			Pickup pickup = possiblePickups[i];
			if (pickup.ReturnType() != PickupDatabase.PickupType.Coin)
			{
				runningTotal += pickup.ReturnChance();
				if (diceRoll < runningTotal)
				{
					return pickup.ReturnPickupObject();
				}
			}
		}
		return null;
	}
}

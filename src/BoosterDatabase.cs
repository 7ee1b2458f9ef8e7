/*
 * Picks a booster prefab from an inspector list, or finds a booster's index in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterDatabase : MonoBehaviour
{
	public List<GameObject> possibleBoosters;

	public GameObject RollForUniqueBoosterAtCompleteRandom ()
	{
		// Each entry is equally likely, and the list must not be empty.
		return possibleBoosters[Random.Range(0,possibleBoosters.Count)];
	}
	public int ReturnBoosterIndex (GameObject checkBooster)
	{
		return possibleBoosters.IndexOf(checkBooster);
	}
}

/*
 * At startup, picks four different weapon prefabs from the inspector list and spawns one as a
 * child attack in each of slots 0 to 3. GrabFourWeapons fills the slot fields through
 * RandomizeUnique, which rerolls any index already in alreadyPicked. Awake then instantiates the
 * four in slot order.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomlyGenerateAllyAttacks : MonoBehaviour 
{
    public List<GameObject> possibleWeapons;
	
	private GameObject slot0Attack;
	private GameObject slot1Attack;
	private GameObject slot2Attack;
	private GameObject slot3Attack;
	
    /// <summary>
    /// Indices taken so far. The fourth pick is not added, since no later pick checks against it.
    /// </summary>
    List<int> alreadyPicked = new List<int>();
	
	private void Awake ()
	{
		GrabFourWeapons();
		
		// Each prefab must carry an Attack component to receive its slot.
		GameObject newAttack = Instantiate(slot0Attack, transform.position, Quaternion.identity) as GameObject;
		newAttack.transform.parent = transform;
		Attack attackScript = newAttack.GetComponent<Attack>();
		attackScript.SetSlot(BattleEnum.AttackSlot.Slot0);
		
		newAttack = Instantiate(slot1Attack, transform.position, Quaternion.identity) as GameObject;
		newAttack.transform.parent = transform;
		attackScript = newAttack.GetComponent<Attack>();
		attackScript.SetSlot(BattleEnum.AttackSlot.Slot1);
		
		newAttack = Instantiate(slot2Attack, transform.position, Quaternion.identity) as GameObject;
		newAttack.transform.parent = transform;
		attackScript = newAttack.GetComponent<Attack>();
		attackScript.SetSlot(BattleEnum.AttackSlot.Slot2);
		
		newAttack = Instantiate(slot3Attack, transform.position, Quaternion.identity) as GameObject;
		newAttack.transform.parent = transform;
		attackScript = newAttack.GetComponent<Attack>();
		attackScript.SetSlot(BattleEnum.AttackSlot.Slot3);
	}
	private void GrabFourWeapons ()
	{
        int randomIndex = RandomizeUnique();
        slot0Attack = possibleWeapons[randomIndex];
        alreadyPicked.Add(randomIndex);
        
        randomIndex = RandomizeUnique();
        slot1Attack = possibleWeapons[randomIndex];
        alreadyPicked.Add(randomIndex);
        
        randomIndex = RandomizeUnique();
        slot2Attack = possibleWeapons[randomIndex];
        alreadyPicked.Add(randomIndex);
        
        randomIndex = RandomizeUnique();
        slot3Attack = possibleWeapons[randomIndex];
	}
	/// <summary>
	/// Rerolls by recursion until the index is not in alreadyPicked, so possibleWeapons needs at
	/// least four entries. With only three, the fourth pick finds no free index and the recursion
	/// does not end.
	/// </summary>
	private int RandomizeUnique ()
	{
		int randomIndex = Random.Range(0, possibleWeapons.Count);
		if (alreadyPicked.Contains(randomIndex))
		{
			randomIndex = RandomizeUnique();
		}
		return randomIndex;
	}
}

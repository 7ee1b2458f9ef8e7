/*
 * At startup, spawns the four attack prefabs set in the inspector as children of this object, and
 * gives each its slot from 0 to 3.
 */
using UnityEngine;

public class ManuallyGenerateAllyAttacks : MonoBehaviour 
{
	public GameObject slot0Attack;
	public GameObject slot1Attack;
	public GameObject slot2Attack;
	public GameObject slot3Attack;
	
	private void Awake ()
	{
		// Awake runs before any Start, so the attacks are in place by then.
		GameObject newAttack = Instantiate(slot0Attack, transform.position, Quaternion.identity) as GameObject;
		newAttack.transform.parent = transform;
		Attack attackScript = newAttack.GetComponent<Attack>();
		// Each prefab must carry an Attack component to receive its slot.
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
}

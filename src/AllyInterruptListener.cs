/*
 * Decides whether an ally's interrupt should fire, by testing one of four conditions against
 * interruptParameter; the AllyAttack on the same object, found in Awake, is the attack it exposes
 * and sets up. Any positive result marks the listener used, which blocks every later trigger only
 * when onlyOncePerBattle is set.
 */
using UnityEngine;

public class AllyInterruptListener : BattleEnum 
{
	public enum InterruptType 
	{
		DamageTaken,
		HPisAtOrBelow,
		GainedCondition,
		RandomChance
	}
	
	public InterruptType type;
	public int interruptParameter;
	public bool onlyOncePerBattle;
	
	private AllyAttack interruptAttack;
	private bool usedOnce = false;

	void Awake()
	{
		interruptAttack = GetComponent<AllyAttack>();
	}
	
	public bool CheckForInterrupt(int newHp, int newDamage, Condition newCondition)
	{
		if ((usedOnce == true) && (onlyOncePerBattle == true))
		{
			return false;
		}
		else
		{
			switch (type)
			{
			case InterruptType.DamageTaken:
				if (newDamage >= interruptParameter)
				{
					usedOnce = true;
					return true;
				}
				return false;
				
			case InterruptType.HPisAtOrBelow:
				if (newHp <= interruptParameter)
				{
					usedOnce = true;
					return true;
				}
				return false;
								
			case InterruptType.GainedCondition:
				// Only the condition the parameter names counts.
				if (newCondition == (Condition)interruptParameter)
				{
					usedOnce = true;
					return true;
				}
				return false;
				
			case InterruptType.RandomChance:
				// Random.Range with integer bounds returns 0 to 99, so a parameter of 25 passes on
				// 26 of 100 rolls, and 99 or more always passes.
				if (Random.Range(0,100) <= interruptParameter)
				{
					usedOnce = true;
					return true;
				}
				return false;
				
			default:
				return false;
			}
		}
	}
	
	public AllyAttack ReturnAttack()
	{
		return interruptAttack;
	}
	
	public TargetScheme ReturnTargetScheme()
	{
		return interruptAttack.GetTargetScheme();
	}
	
	public void SetupLinkedAttack(Actor theActor, Ally theAlly, GameObject theSpriteObject)
	{
		// Passes the caller's actor, ally and sprite object straight to the linked attack so it
		// can run its own animation and end the ally's turn.
		interruptAttack.Setup(theActor, theAlly, theSpriteObject);
	}
}

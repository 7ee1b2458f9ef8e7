using UnityEngine;
using System;

public class BattleEnum : MonoBehaviour {
	public enum Menu{
		Main, Attack, Item, TargetAlly, TargetEnemy, TargetAllAllies, TargetAllEnemies
	}
	
	/// <summary>
	/// Party files rely on these values, so the order must not change.
	/// </summary>
	public enum ActorType{//gotta be sure party files corresponch with this
		Ally, Enemy, Neutral
	}
	
	//these are what the enemy and ally scripts use to determine how to 
	//use the attack animation script
	public enum TargetScheme{
		Enemy, Ally, AllEnemies, AllAllies, Self
	}
	
	public enum AttackSlot{
		Slot0, Slot1, Slot2, Slot3
	}
	
	public enum Condition{
		None, Poison, Force, Weakness, Dodge, Knockdown,
		Shielding, Prepared, Sleep, Thorns, Bleed, Toughness, Vulnerable
	}
	
	public enum AttackType{
		Damage, Healing, Shielding, Numberless
	}
	
	public enum AttackMiscVariable{
		/// <summary>
		/// Used by EnemyAttack's misc effect through Stats.HitMiscVariable.
		/// </summary>
		Coins
	}
	
	[Serializable]
	public class AttackParams{
		public AttackType attackType;
		public int attackPower;
		/// <summary>
		/// Enemy attacks pass 1 when no modifier is given.
		/// </summary>
		public float percentMultiplier;
		public Condition condition;
		
		public AttackParams(int attackPower, float percentMultiplier, AttackType attackType, Condition condition){
			this.attackPower = attackPower;
			this.percentMultiplier = percentMultiplier;
			this.attackType = attackType;
			this.condition = condition;
		}
	}
}

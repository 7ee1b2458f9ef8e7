using UnityEngine;

public class ItemAttack : AllyAttack {
	//when the animation is finished, tell the battle script to
	//make something else the current character, destroy unneeded
	//sprite, etc.
	
	//does not do any efforts on the target, that is handled by a script
	//in the sprite
	public override void ReportFinished(){
		
		// The effect on the target is applied elsewhere, so this only ends the turn and removes
		// the item.
		thisAlly.EndTurn();
		
		
		//destroy the script after done
		Destroy (gameObject);
	}
	
}

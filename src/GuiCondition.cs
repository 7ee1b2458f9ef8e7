/*
 * Shows one status condition as an icon. SetUpCondition swaps this object's renderer material for
 * the matching icon material and writes an optional power number beside it.
 */
using UnityEngine;

public class GuiCondition : BattleEnum {
	public TextMesh powerCounter;


	//Basic Icons
	public Material poisonIcon;
	public Material forceIcon;
	public Material weaknessIcon;
	public Material dodgeIcon;
	public Material knockdownIcon;
	public Material shieldingIcon;
	public Material preparedIcon;
	public Material sleepIcon;
	public Material thornsIcon;
	public Material bleedingIcon;
	public Material toughnessIcon;
	public Material vulnerableIcon;

	public void SetUpCondition(Condition newCondition, int newPowerCounter = -1) {

		// A condition with no case leaves the previous material in place.
		switch (newCondition) {
			case Condition.Poison: renderer.material = poisonIcon; break;
			case Condition.Force: renderer.material = forceIcon; break;
			case Condition.Weakness: renderer.material = weaknessIcon; break;
			case Condition.Dodge: renderer.material = dodgeIcon; break;
			case Condition.Knockdown: renderer.material = knockdownIcon; break;
			case Condition.Shielding: renderer.material = shieldingIcon; break;
			case Condition.Prepared: renderer.material = preparedIcon; break;
			case Condition.Sleep: renderer.material = sleepIcon; break;
			case Condition.Thorns: renderer.material = thornsIcon; break;
			case Condition.Bleed: renderer.material = bleedingIcon; break;
			case Condition.Toughness: renderer.material = toughnessIcon; break;
			case Condition.Vulnerable: renderer.material = vulnerableIcon; break;

		}

		// Only positive counts are shown; the default -1, zero or negatives clear the text.
		if(newPowerCounter> 0 ) {
			powerCounter.text = newPowerCounter.ToString();
		} else {
			powerCounter.text = string.Empty;
		}
	}

	public void SetUpConditionParticleEffect() {

	}
}

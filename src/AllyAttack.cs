/*
 * Runs one ally attack for a turn and whatever follows it. StartAttack or StartMultitargetAttack
 * prepares a normal and a sweet-spot version of the hit and starts the animation. HitResult or
 * MultitargetHitResult then applies one of them and records whether the sweet spot was hit.
 * AnimationFinished either ends the ally's turn or, when recoil or cycle is enabled, hands off to
 * the secondary-effect methods. Those use Invoke to schedule a self-hit on the ally, the swap of
 * this attack for the next one in its cycle, the end of the turn and the destruction of this
 * object. Setup must run first so owner, thisAlly and the animation's sprite object are set.
 */
using UnityEngine;

public class AllyAttack : Attack
{
	/// <summary>
	/// Settings for the hit the ally deals to itself after the attack; animationLength also sets
	/// how long the single-target secondary waits before the cycle swap or end of turn.
	/// </summary>
	[System.Serializable]
	public class RecoilAttack
	{
		public bool enabled = false;
		public BattleEnum.AttackParams recoilParameters;
		/// <summary>
		/// Rebuilt by ExecuteRecoilAttack each time from recoilParameters plus the current
		/// bonusAttackDamage.
		/// </summary>
		[HideInInspector]
		public BattleEnum.AttackParams currentRecoilParams;
		public string selfAnimationName = "hurt";
		public float animationLength = 0.6f;
		
		public RecoilAttack(bool enabled, BattleEnum.AttackParams recoilParameters, string selfAnimationName, float animationLength)
		{
			this.enabled = enabled;
			this.recoilParameters = recoilParameters;
			this.selfAnimationName = selfAnimationName;
			this.animationLength = animationLength;
		}
	}
	
	/// <summary>
	/// When enabled, after the attack this object is replaced in the ally's slot by an instance of
	/// nextInCycle.
	/// </summary>
	[System.Serializable]
	public class CycleAttack
	{
		public bool enabled;
		public GameObject nextInCycle;
		
		public CycleAttack(bool enabled, GameObject nextInCycle)
		{
			this.enabled = enabled;
			this.nextInCycle = nextInCycle;
		}
	}
	
	/// <summary>
	/// When set, the secondary effect is skipped unless at least one target ended at 0 hp or below,
	/// and the turn ends at once instead.
	/// </summary>
	public bool secondaryOnlyOnFinisher = false;
	public GameObject secondaryPFX;
	public RecoilAttack recoil;
	public CycleAttack cycle;
	public string attackTitle;
	public string attackDescription;
	
	/// <summary>
	/// Bonus added to the recoil power; the secondary-effect methods overwrite it just before
	/// scheduling the recoil.
	/// </summary>
	[HideInInspector]
	public int bonusAttackDamage = 0;
	[HideInInspector]
	public BattleEnum.AttackParams currentSweetSpotParams;

	[HideInInspector]
	public Ally thisAlly;
	
	//Save off this data for the follow-up attacks, if they have them
	[HideInInspector]
	public int attackBonusForSecondary;
	[HideInInspector]
	public Stats targetStatsForSecondary;
	[HideInInspector]
	public Stats[] targetMultiStatsForSecondary;
	
	/// <summary>
	/// Set by the hit-result methods and passed to the secondary effect; reset at the start of each
	/// attack.
	/// </summary>
	bool sweetSpotted = false;
	
	public override string GetTitle()
	{
		return attackTitle;
	}
	
	public override string GetDescription()
	{
		return attackDescription;
	}
	
	public override void StartAttack(Stats newStats, GameObject SO, SpriteAnimationManager SOsprite, int bonusAttackDamage = 0, float newPercentMod = 1.0f)
	{
		sweetSpotted = false;
		if (battleText != string.Empty)
		{
			owner.ShowBattleText(battleText);
		}
		currentTargetStats = newStats;	
		atkAnimation.Play(SO, SOsprite, ReturnTargetDodging(newStats), sweetSpotEnabled);
				
		// Only damage attacks add the caller's bonus damage; other attack types ignore it in
		// both normal and sweet-spot params.
		if (hitParameters.attackType == BattleEnum.AttackType.Damage)
		{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower + bonusAttackDamage, newPercentMod, hitParameters.attackType, hitParameters.condition);
			// The sweet-spot power is 1.5 times the boosted power, floored: power 7 plus bonus 2
			// gives 9 normal and 13 sweet-spot.
			currentSweetSpotParams = new BattleEnum.AttackParams(Mathf.FloorToInt((hitParameters.attackPower + bonusAttackDamage) * 1.5f), newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		else
		{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentSweetSpotParams = new BattleEnum.AttackParams(Mathf.FloorToInt(hitParameters.attackPower * 1.5f), newPercentMod, hitParameters.attackType, hitParameters.condition);
		}

		// Stored here because AnimationFinished takes no arguments but must hand the target and
		// bonus to SecondaryEffect.
		attackBonusForSecondary = bonusAttackDamage;
		targetStatsForSecondary = newStats;
	}
	
	public override void StartMultitargetAttack(Stats[] newStats, SpriteAnimationManager[] SOsprites, int bonusAttackDamage = 0, float newPercentMod = 1.0f)
	{
		sweetSpotted = false;
		if (battleText != string.Empty)
		{
			owner.ShowBattleText(battleText);
		}
		currentMultitargetStats = newStats;	
		multiAtkAnimation.PlayMultitarget(SOsprites, ReturnMultiTargetDodging(newStats, newStats.Length), sweetSpotEnabled);
		
		if (hitParameters.attackType == BattleEnum.AttackType.Damage)
		{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower + bonusAttackDamage, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentSweetSpotParams = new BattleEnum.AttackParams(Mathf.FloorToInt((hitParameters.attackPower + bonusAttackDamage) * 1.5f), newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		else
		{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentSweetSpotParams = new BattleEnum.AttackParams(Mathf.FloorToInt(hitParameters.attackPower * 1.5f), newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		
		// Only the multi-target array is saved here; targetStatsForSecondary keeps whatever an
		// earlier single-target call left in it.
		attackBonusForSecondary = bonusAttackDamage;
		targetMultiStatsForSecondary = newStats;
	}
	
	public override void AnimationFinished()
	{
		// Refresh the condition display on whichever target set this attack last used.
		if (currentTargetStats != null)
		{
			currentTargetStats.ReloadConditionGUI();
		}
		else if (currentMultitargetStats != null)
		{
			foreach (Stats thisStat in currentMultitargetStats)
			{
				thisStat.ReloadConditionGUI();
			}
		}
				
		if ((recoil.enabled) || (cycle.enabled))
		{
			bool finisher = false;
			// Single-target schemes test the one target; with both recoil and cycle off the turn
			// ends right away through ReportFinished.
			if (targetType == BattleEnum.TargetScheme.Ally || targetType == BattleEnum.TargetScheme.Enemy || targetType == BattleEnum.TargetScheme.Self)
			{
				if (currentTargetStats.hp <= 0)
		        {
			        finisher = true;
		        }				
				SecondaryEffect(targetStatsForSecondary, attackBonusForSecondary, finisher, sweetSpotted);
			}
			else if (targetType == BattleEnum.TargetScheme.AllAllies || targetType == BattleEnum.TargetScheme.AllEnemies)
			{
				// For all-target schemes the attack counts as a finisher if any one target is at 0
				// hp or below.
				foreach (Stats thisStat in currentMultitargetStats)
				{	
					if (thisStat.hp <= 0)
		        	{
			        	finisher = true;
					}
		        }
				MultiSecondaryEffect(targetMultiStatsForSecondary, attackBonusForSecondary, finisher, sweetSpotted);	
			}					
		}
		else
		{
			ReportFinished();
		}
	}
	
	public override void ReportFinished()
	{
		thisAlly.EndTurn();
	}
	
	public override void SecondaryEffect(Stats targetStats, int newBonusAttackDamage = 0, bool finisher = false, bool sweetSpot = false)
	{
		// True when finisher-only is off, or when it is on and this attack finished a target.
		if (!secondaryOnlyOnFinisher || (secondaryOnlyOnFinisher && finisher != false))
		{
			float delay = 0.0f;
			// Clearing the bonus here means the single-target recoil uses only the recoil's base
			// power.
			bonusAttackDamage = 0;
			if (recoil.enabled)
			{
				// Timeline with animationLength 0.6: recoil at 0.4 s, cycle swap at 1.0 s, turn
				// ends at 1.05 s and the object is destroyed at 1.1 s, after the swap has already
				// put the new attack in the slot.
				delay += 0.4f;
				Invoke("ExecuteRecoilAttack", delay);
				delay += recoil.animationLength;
				if (cycle.enabled)
				{
					Invoke("ExecuteCycle", delay);
					delay += 0.05f;
					Invoke("ReportFinished", delay);
					delay += 0.05f;
					// Destroyed only when cycling, because the new instance has taken this one's
					// slot; a recoil-only attack stays and is reused.
					Destroy(gameObject, delay);
				}
				else
				{
					Invoke("ReportFinished", delay);
				}
			}
			else if (cycle.enabled)
			{
				// Without recoil there is no self-hit, so the effect prefab is spawned here
				// instead; the swap runs at once and the turn ends 0.05 s later.
				if (secondaryPFX != null)
				{
					Instantiate(secondaryPFX, new Vector3(thisAlly.transform.position.x, thisAlly.transform.position.y, -5), Quaternion.identity);
				}
				delay += 0.05f;
				ExecuteCycle();
				Invoke("ReportFinished", delay);
				delay += 0.05f;
				Destroy(gameObject, delay);
			}
		}
		else
		{
			ReportFinished();
		}
	}
	
	public override void MultiSecondaryEffect(Stats[] targetStats, int newBonusAttackDamage = 0, bool finisher = false, bool sweetSpot = false)
	{	
		if (!secondaryOnlyOnFinisher || (secondaryOnlyOnFinisher && finisher != false))
		{
			float delay = 0.0f;
			// Unlike the single-target path, the multi-target recoil keeps the caller's bonus.
			bonusAttackDamage = newBonusAttackDamage;
			if (recoil.enabled)
			{
				delay += 0.4f;
				Invoke("ExecuteRecoilAttack", delay);
				// Here the gap after the recoil is a fixed one second, so the cycle swap runs at
				// 1.4 s and the end of turn at 1.45 s when cycling.
				delay++;
				if (cycle.enabled)
				{
					Invoke("ExecuteCycle", delay);
					delay += 0.05f;
					Invoke("ReportFinished", delay);
					delay += 0.05f;
					Destroy(gameObject, delay);
				}
				else
				{
					Invoke("ReportFinished", delay);
				}
			}
			else if (cycle.enabled)
			{
				if (secondaryPFX != null)
				{
					Instantiate(secondaryPFX, new Vector3(thisAlly.transform.position.x, thisAlly.transform.position.y, -5), Quaternion.identity);
				}
				delay += 0.05f;
				ExecuteCycle();
				Invoke("ReportFinished", delay);
				delay += 0.05f;
				Destroy(gameObject, delay);
			}
		}
		else
		{
			ReportFinished();
		}
	}
	
	public void ExecuteRecoilAttack()
	{		
		if (secondaryPFX != null)
		{
			// Effect spawned at the ally's x and y with z of -5.
			Instantiate(secondaryPFX, new Vector3(thisAlly.transform.position.x, thisAlly.transform.position.y, -5), Quaternion.identity);
		}
		// Whichever animation component Attack.Awake set for this target scheme plays the ally's
		// own hurt-style animation.
		if (atkAnimation != null)
		{
			atkAnimation.PlaySelfAnimation(recoil.selfAnimationName, recoil.animationLength);
		}
		else if (multiAtkAnimation != null)
		{
			multiAtkAnimation.PlaySelfAnimation(recoil.selfAnimationName, recoil.animationLength);
		}
		// Recoil always uses a percent modifier of 1.0, whatever modifier the main attack used.
		recoil.currentRecoilParams = new BattleEnum.AttackParams(recoil.recoilParameters.attackPower + bonusAttackDamage, 1.0f, recoil.recoilParameters.attackType, recoil.recoilParameters.condition);
		thisAlly.TakeHit(thisAlly, recoil.currentRecoilParams, BattleEnum.Condition.None);
	}
	
	public void ExecuteCycle()
	{
		// The copy takes this object's position, rotation and parent, then this object's slot, so
		// it sits where this attack was.
		GameObject newAttack = (GameObject) Instantiate(cycle.nextInCycle, transform.position, transform.rotation);
		newAttack.transform.parent = transform.parent;
		AllyAttack newAA = newAttack.GetComponent<AllyAttack>();
		newAA.SetSlot(slot);
		// Writing the copy into the matching attack field makes the ally use it next time; any
		// slot value outside Slot0 to Slot3 leaves the ally's fields unchanged.
		switch (slot)
		{
		case BattleEnum.AttackSlot.Slot0:
			thisAlly.attack0 = newAA;
			break;
		case BattleEnum.AttackSlot.Slot1:
			thisAlly.attack1 = newAA;
			break;
		case BattleEnum.AttackSlot.Slot2:
			thisAlly.attack2 = newAA;
			break;
		case BattleEnum.AttackSlot.Slot3:
			thisAlly.attack3 = newAA;
			break;
		default:
			break;
		}
	}
	
	public override void HitResult(bool hitSS)
	{
		if (hitSS)
		{
			// The flag stays true until the next attack starts, so the secondary effect sees it.
			sweetSpotted = true;
			currentTargetStats.TakeHit(thisAlly, currentSweetSpotParams, BattleEnum.Condition.None);
		}
		else
		{
			currentTargetStats.TakeHit(thisAlly, currentHitParams, BattleEnum.Condition.None);
		}
	}
	
	public override void MultitargetHitResult(bool hitSS)
	{
		if (hitSS)
		{
			sweetSpotted = true;
			// All targets take the same params: one sweet-spot result applies the boosted hit to
			// every target.
			foreach (Stats thisStat in currentMultitargetStats)
			{
				thisStat.TakeHit(thisAlly, currentSweetSpotParams, BattleEnum.Condition.None);
			}
		}
		else
		{
			foreach (Stats thisStat in currentMultitargetStats)
			{
				thisStat.TakeHit(thisAlly, currentHitParams, BattleEnum.Condition.None);
			}
		}
	}
		
	public void Setup(Actor newActor, Ally newAlly, GameObject SO)
	{
		owner = newActor;
		thisAlly = newAlly;
		// Only the animation component that matches the scheme gets the sprite object, matching
		// the choice made in Attack.Awake.
		if (targetType == BattleEnum.TargetScheme.Ally || targetType == BattleEnum.TargetScheme.Enemy || targetType == BattleEnum.TargetScheme.Self)
		{
			atkAnimation.SetActorSpriteObject(SO);
		}
		else if (targetType == BattleEnum.TargetScheme.AllAllies || targetType == BattleEnum.TargetScheme.AllEnemies)
		{
			multiAtkAnimation.SetActorSpriteObject(SO);
		}
	}
}

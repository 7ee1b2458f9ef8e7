/*
 * Runs one enemy attack from start to turn end. StartAttack or StartMultitargetAttack shows the
 * battle text and starts the animation. It also builds two parameter sets ahead of time: full
 * parameters, and half-power "blocked" parameters. The animation then reports each hit through
 * HitResult or MultitargetHitResult, where true selects the blocked set. When the animation ends,
 * AnimationFinished either runs the secondary effects on timed Invokes or goes straight to
 * ReportFinished. ReportFinished refreshes the condition display and ends the enemy's turn. Setup
 * must run first, because it sets owner, thisEnemy and the actor sprite object that these methods
 * rely on.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyAttack : Attack {

	public GameObject secondaryPFX;
	
	public RecoilAttack recoil;

	public Miscellaneous miscellaneous;
	//-----------------end editor variables-----------------
	[HideInInspector]
	public int attackBonusForSecondary;
	[HideInInspector]
	public Stats targetStatsForSecondary;
	[HideInInspector]
	public Stats[] targetMultiStatsForSecondary;
	
	private BattleEnum.AttackParams currentBlockedParams;
	
	[HideInInspector] public Enemy thisEnemy;

	//include the enemy and self scripts
	public override void StartAttack(Stats newStats, GameObject SO, SpriteAnimationManager SOsprite, int bonusAttackDamage = 0, float newPercentMod = 1){
		if(battleText != string.Empty){
			owner.ShowBattleText(battleText);
		}
		
		currentTargetStats = newStats;
		atkAnimation.Play (SO, SOsprite, ReturnTargetDodging(newStats), sweetSpotEnabled);
		
		if(hitParameters.attackType == BattleEnum.AttackType.Damage){
			// Damage attacks add the bonus and blocked attacks use half, with integer division.
			// For example, power 10 with bonus 3 gives 13 on a full hit and 6 when blocked. Other
			// attack types ignore the bonus, so a healing power of 7 gives 7 and 3.
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower+bonusAttackDamage, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentBlockedParams = new BattleEnum.AttackParams((hitParameters.attackPower+bonusAttackDamage)/2, newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		else{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentBlockedParams = new BattleEnum.AttackParams(hitParameters.attackPower/2, newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		
		// Kept so the recoil in ExecuteRecoilAttack can add the same bonus later.
		attackBonusForSecondary = bonusAttackDamage;
		targetStatsForSecondary = newStats;
		
	}
	
	public override void StartMultitargetAttack(Stats[] newStats, SpriteAnimationManager[] SOsprites, int bonusAttackDamage = 0, float newPercentMod = 1){
		if(battleText != string.Empty){
			owner.ShowBattleText(battleText);
		}
		
		currentMultitargetStats = newStats;
		// The dodge flags are built per target, in the same order as newStats, which must match
		// the order of SOsprites.
		multiAtkAnimation.PlayMultitarget(SOsprites, ReturnMultiTargetDodging(newStats, newStats.Length), sweetSpotEnabled);
		
		if(hitParameters.attackType == BattleEnum.AttackType.Damage){
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower+bonusAttackDamage, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentBlockedParams = new BattleEnum.AttackParams((hitParameters.attackPower+bonusAttackDamage)/2, newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		else{
			currentHitParams = new BattleEnum.AttackParams(hitParameters.attackPower, newPercentMod, hitParameters.attackType, hitParameters.condition);
			currentBlockedParams = new BattleEnum.AttackParams(hitParameters.attackPower/2, newPercentMod, hitParameters.attackType, hitParameters.condition);
		}
		
		attackBonusForSecondary = bonusAttackDamage;
		targetMultiStatsForSecondary = newStats;

	}
	
	//if there is no secondary effect, then we call this
	public override void ReportFinished(){
		// If both are set, the single-target stats take precedence.
		if(currentTargetStats != null){
			currentTargetStats.ReloadConditionGUI();
		}
		else if(currentMultitargetStats != null){
			foreach(Stats stat in currentMultitargetStats){
				stat.ReloadConditionGUI();
			}
		}
		// Every path through the attack but the multi-target secondary one (see AnimationFinished)
		// ends with this call, which passes the turn on.
		thisEnemy.EndTurn();
	}
	
	public override void AnimationFinished(){
		
		if(miscellaneous.enabled || recoil.enabled){ 
			// These are the same single-target schemes that Setup sends to atkAnimation.
			if(targetType == BattleEnum.TargetScheme.Ally|| targetType == BattleEnum.TargetScheme.Enemy || targetType == BattleEnum.TargetScheme.Self){
				SecondaryEffect(targetStatsForSecondary, attackBonusForSecondary);
			}
			else if(targetType == BattleEnum.TargetScheme.AllAllies || targetType == BattleEnum.TargetScheme.AllEnemies){
				Debug.Log("Enemy secondary not implemented for multi-target attacks. Look at code.");
			}
		}
		else{
			ReportFinished();
		}
	}
	
/*	----------------------SECONDARY EFFECTS--------------------------------*/
	
	//SECONDARY EFFECTS HERE. IF THERE ARE NONE, THEN CALL BASE FUNCTION
	public virtual void SecondaryEffect(Stats targetStats, int newBonusAttackDamage = 0){
		// Worked timings: with the miscellaneous effect alone, ReportFinished runs at 0.05 s. With
		// recoil alone, the recoil runs at 0.4 s and the report at 1.4 s. With both, the
		// miscellaneous effect runs at once, the recoil at 0.45 s and the report at 1.45 s.
		float delayBeforeFinished = 0;
		newBonusAttackDamage = 0;
		if(miscellaneous.enabled || recoil.enabled){
			
			if(miscellaneous.enabled){
				delayBeforeFinished += 0.05f;
				ExecuteMiscellaneous(targetStats);
			}
			
			if(recoil.enabled){
				delayBeforeFinished += 0.4f;
				Invoke("ExecuteRecoilAttack", delayBeforeFinished);
				delayBeforeFinished += 1;
			}
			Invoke("ReportFinished", delayBeforeFinished);
		}
		else{
			ReportFinished();
		}
		
	}
	//SECONDARY EFFECTS HERE. IF THERE ARE NONE, THEN CALL BASE FUNCTION
	public virtual void MultiSecondaryEffect(Stats[] targetStats, int newBonusAttackDamage = 0){
		float delayBeforeFinished = 0;
		if(miscellaneous.enabled || recoil.enabled){
			
			if(miscellaneous.enabled){
				delayBeforeFinished += 0.05f;
				// Only the first target gets the miscellaneous change, so the array must not be
				// empty.
				ExecuteMiscellaneous(targetStats[0]);
			}
			
			if(recoil.enabled){
				delayBeforeFinished += 0.4f;
				Invoke("ExecuteRecoilAttack", delayBeforeFinished);
				delayBeforeFinished += 1;
			}
			Invoke("ReportFinished", delayBeforeFinished);
		}
		else{
			ReportFinished();
		}
		
	}

//---------------------------------------------------------------
	
	public void ExecuteRecoilAttack(){
		if(secondaryPFX != null){
			Instantiate (secondaryPFX, new Vector3(thisEnemy.transform.position.x, thisEnemy.transform.position.y, -5), Quaternion.identity);
		}
	
		// Plays the recoil on whichever animation component is set, checking the single-target one
		// first.
		if(atkAnimation != null){
			atkAnimation.PlaySelfAnimation(recoil.selfAnimationName, recoil.animationLength);
		}
		else if(multiAtkAnimation != null){
			multiAtkAnimation.PlaySelfAnimation(recoil.selfAnimationName, recoil.animationLength);
		}
		
		// Rebuilt on every recoil, with the secondary bonus added and a fixed multiplier of 1. The
		// enemy is both the source and the receiver of the hit.
		recoil.currentRecoilParams = new BattleEnum.AttackParams(recoil.recoilParameters.attackPower+attackBonusForSecondary, 1, recoil.recoilParameters.attackType, recoil.recoilParameters.condition);
		thisEnemy.TakeHit(thisEnemy, recoil.currentRecoilParams, BattleEnum.Condition.None);
	}
	
	public void ExecuteMiscellaneous(Stats targetStats){
		targetStats.HitMiscVariable(miscellaneous.variable, miscellaneous.changeAmount);
	}
	
	public override void HitResult(bool hitSS){
		if(hitSS){
			// A true flag here applies the half-power parameters built in StartAttack.
			currentTargetStats.TakeHit(thisEnemy, currentBlockedParams, BattleEnum.Condition.None);
		}
		else{
			currentTargetStats.TakeHit (thisEnemy, currentHitParams, BattleEnum.Condition.None);
		}
	}
	
	public override void MultitargetHitResult(bool hitSS){
		// Every target receives the same parameter set, whether blocked or full.
		if(hitSS){
			foreach(Stats stats in currentMultitargetStats){
				stats.TakeHit (thisEnemy, currentBlockedParams, BattleEnum.Condition.None);
			}
		}
		else{
			foreach(Stats stats in currentMultitargetStats){
				stats.TakeHit (thisEnemy, currentHitParams, BattleEnum.Condition.None);
			}
		}
	}
	
	
	public void Setup(Actor newActor, Enemy newEnemy, GameObject SO){
		owner = newActor;
		thisEnemy = newEnemy;
		// Routes the sprite object to the single-target animation for these schemes and to the
		// multitarget animation for every other scheme.
		if(targetType == BattleEnum.TargetScheme.Ally|| targetType == BattleEnum.TargetScheme.Enemy || targetType == BattleEnum.TargetScheme.Self){
			atkAnimation.SetActorSpriteObject(SO);
		}
		else{
			multiAtkAnimation.SetActorSpriteObject(SO);
		}
	}
	
	/*------------------------EDITOR VARIABLES----------------------------------*/
	
	[Serializable]
	public class RecoilAttack{
		public bool enabled;
		public BattleEnum.AttackParams recoilParameters;
		/// <summary>
		/// Defaults to the "hurt" animation, played for 0.6 seconds, unless the editor or the
		/// constructor sets other values.
		/// </summary>
		public string selfAnimationName = "hurt";
		public float animationLength = 0.6f;
		[HideInInspector] public BattleEnum.AttackParams currentRecoilParams;
		
		public RecoilAttack(bool enabled, BattleEnum.AttackParams recoilParameters, string selfAnimationName, float animationLength){
			this.enabled = enabled;
			this.recoilParameters = recoilParameters;
			this.selfAnimationName = selfAnimationName;
			this.animationLength = animationLength;
		}
	}
	
	[Serializable]
	public class Miscellaneous{
		public bool enabled;
		public BattleEnum.AttackMiscVariable variable;
		public int changeAmount;
		public Miscellaneous(bool enabled, BattleEnum.AttackMiscVariable variable, int changeAmount){
			this.enabled = enabled;
			this.variable = variable;
			this.changeAmount = changeAmount;
		}
	}
}

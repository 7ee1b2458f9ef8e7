/*
 * Plays a scripted sequence of animation steps for an attack that hits a group of targets at once.
 * PlayMultitarget resets the hit flags, stores the target sprites and their dodge flags, and
 * averages the targets' positions into one center point. Every step that aims at a target aims at
 * that center. It then starts the first step. TickAnimTimer counts each step down and moves to the
 * next one through StartCurrentStep. Along the way it sends each hit result once, through
 * HandleMultitargetHitResult, which tells the attack and plays the hurt, sweetspot or dodge
 * animation on every target. After the last step, ForceCancel resets the sprites and calls
 * attack.AnimationFinished.
 */
using UnityEngine;

//this subclass can only receive a multitarget attack
public class AttackMultitargetAnimation : AttackAnimation{
	private SpriteAnimationManager[] allTargetSprites;
	private Vector3 currentCenterOfSprites;
	[HideInInspector]public bool[] areTargetsDodging;

	public void PlayMultitarget(SpriteAnimationManager[] sprites, bool[] newTargetsDodging, bool sweetSpotEnabled=true){
		
		timeIntoAnimation = 0;
		sentResult1 = false;
		// A hit2Time of zero or less means there is no second hit. Marking result 2 as already
		// sent makes TickAnimTimer skip it, and makes HandleMultitargetHitResult treat the first
		// hit as the last one.
		if(hit2Time > 0){
			sentResult2 = false;
		}
		else{
			sentResult2 = true;
		}
		canSS = sweetSpotEnabled;

		areTargetsDodging = newTargetsDodging;

		
		allTargetSprites = sprites;
		
		// The center is the mean of the target positions. For example, targets at (0,0,0) and
		// (4,2,0) give a center of (2,1,0). The sprites array needs at least one entry, or the
		// division has no finite result.
		currentCenterOfSprites = new Vector3(0, 0, 0);
		foreach(SpriteAnimationManager target in sprites){
			currentCenterOfSprites += target.transform.position;
		}
		currentCenterOfSprites /= sprites.Length;
		targetOrigin = currentCenterOfSprites;
		
		isPlaying = true;
		currentAnimation = 0;
		playFrame = 0;
		StartCurrentStep();
	}
	
	public override void StartCurrentStep ()
	{
		animTimer = steps[currentAnimation].seconds;
		//reset rotation every step
		actorSpriteObject.transform.localRotation = Quaternion.identity;
		// Moves this object to the end point computed for the previous step, before the switch
		// below replaces finalPosition.
		transform.position = finalPosition;
		actorOriginThisStep = actorSpriteObject.transform.position;
		
		if(steps[currentAnimation].spriteAnimName != string.Empty){
			actorSprite.Play(steps[currentAnimation].spriteAnimName, 0);
		}
		
		
		if(steps[currentAnimation].sfx != null){
			audio.PlayOneShot (steps[currentAnimation].sfx);
		}
		
		// Target and TargetMeleePosition both resolve to the group center. TargetOrigin also ends
		// up there, because PlayMultitarget set targetOrigin to the same center.
		switch(steps[currentAnimation].goToPosition){
			case GoToPosition.ActorOrigin:
				finalPosition = origin;
				break;
			case GoToPosition.Target:
				finalPosition = currentCenterOfSprites;
				break;
			case GoToPosition.TargetMeleePosition:
				finalPosition = currentCenterOfSprites;
				break;
			case GoToPosition.TargetOrigin:
				finalPosition = targetOrigin;
				break;
			case GoToPosition.Self:
				switch(steps[currentAnimation].stepType){
					case StepType.StepToPosition:
					case StepType.JumpToPosition:
						// A Self movement step keeps the actor where this step began, so it does
						// not move.
						finalPosition = actorOriginThisStep;
						distance = 0;
						break;
					case StepType.MakeProjectile:
					case StepType.MakeIndependentPFX:
						finalPosition = actorSprite.transform.position;
						break;
				}
				break;
		}
		



		
		switch(steps[currentAnimation].stepType){
			case StepType.StepToPosition:
				finalPosition += steps[currentAnimation].positionOffset;
				distance = Vector3.Distance (actorOriginThisStep, finalPosition);
				break;
			case StepType.JumpToPosition:
				finalPosition += steps[currentAnimation].positionOffset;
				// A jump measures only horizontal distance. Its apex rises half that distance
				// above the actor's origin height, so a jump of 6 units across peaks 3 units up.
				distance = Mathf.Abs(actorOriginThisStep.x - finalPosition.x);
				jumpApex = origin.y + distance/2;
				jumpStrength = steps[currentAnimation].seconds/2;
				break;
			case StepType.MakeProjectile:
				finalPosition += steps[currentAnimation].positionOffset;
				distance = Mathf.Abs(actorOriginThisStep.x - finalPosition.x);
				finalPosition.z = -11;
				break;
			case StepType.MakeIndependentPFX:
				finalPosition += steps[currentAnimation].positionOffset;
				finalPosition.z = -11;
				distance = 0;
				break;
		}
		finalPosition.z = -10;//shouldn't need it.
		
		
	}
	
	public override void ForceCancel(){
		// Reports the first hit if the animation ends before its window closed. The flag stops a
		// second report when TickAnimTimer already sent it.
		if(!sentResult1){
			sentResult1 = true;
			HandleMultitargetHitResult();
		}
		
		DestroyCreatedObjects();
		actorSprite.Play("idle", 0);
		foreach(SpriteAnimationManager target in allTargetSprites){
			target.Play("idle", 0);
		}
		actorSpriteObject.transform.position = origin;
		actorSpriteObject.transform.localRotation = Quaternion.identity;
		// Hands control back to the attack. For an enemy attack, this either runs the secondary
		// effects or ends the turn.
		attack.AnimationFinished();
		ResetTempVariables();
	}
	
	//creates new frame based on the time that has passed, and exits if the animation is finished.
	public override void TickAnimTimer(){
		animTimer -= Time.deltaTime;


		// Each result goes out once, on the first tick after timeIntoAnimation passes the upper
		// bound (y) of its sweet-spot window.
		if(timeIntoAnimation > sweetSpotWindow1.y && !sentResult1){
			sentResult1 = true;
			HandleMultitargetHitResult();
		}
		if(timeIntoAnimation > sweetSpotWindow2.y && !sentResult2){
			sentResult2 = true;
			HandleMultitargetHitResult();
		}		
		
		//if the animation timer is up, go the the next step
		if(animTimer <= 0){
			currentAnimation += 1;
			if(currentAnimation >= steps.Length){
				// Returns at once, so StartCurrentStep never indexes past the last step.
				ForceCancel();
				return;
			}
			StartCurrentStep();
		}
	}


	public void HandleMultitargetHitResult(){
		// With sweetspots disabled, the attack always receives false. The target animation below
		// still follows hitSS.
		if(canSS){
			attack.MultitargetHitResult(hitSS);
		}
		else{
			
			attack.MultitargetHitResult(false);
		}
		
		if(hitSS){
			TargetPlaySweetSpotAnimation();
		}
		else{
			
			TargetPlayHitAnimation();
			if(hitSFX != null){
				audio.PlayOneShot(hitSFX);
			}
		}
		
		//if this is sweetspot 1 and there is sweetspot 2, we need to make sure 
		//the overhead text doesn't say sweetspot afterward
		if(attemptedSS && hitSS && !sentResult2){
			attemptedSS = false;
		}
		// Clears the sweetspot flag so the next hit starts out as a plain hit.
		hitSS = false;
	}
	
	//sweetspot for multitarget should look different but num sweetspots is static
	public override void TargetPlaySweetSpotAnimation(){
		for(int i = 0; i < allTargetSprites.Length; i++){
			// areTargetsDodging is matched to allTargetSprites by index, so it must be at least as
			// long.
			if(!areTargetsDodging[i]){
				allTargetSprites[i].Play("sweetspot", 0);
			}
			else{
				allTargetSprites[i].Play("dodge", 0);
			}
		}

		// After targetHurtAnimationLength seconds, returns every target to idle, dodging targets
		// included.
		Invoke("ResetTargetAnimationToIdle", targetHurtAnimationLength);
	}
	
	public override void TargetPlayHitAnimation(){
		//do the proper animations for each sprite
		for(int i = 0; i < allTargetSprites.Length; i++){
			
			if(!areTargetsDodging[i]){
				allTargetSprites[i].Play("hurt", 0);
			}
			else{
				allTargetSprites[i].Play("dodge", 0);
			}
		}
		Invoke("ResetTargetAnimationToIdle", targetHurtAnimationLength);
	}
	
	public override void ResetTargetAnimationToIdle(){
		foreach(SpriteAnimationManager target in allTargetSprites){
			target.Play("idle", 0);
		}
	}
}

/*
 * Plays a scripted attack as a list of timed steps that move the actor's or target's sprite
 * object, spawn melee, projectile and screen effects, and play sounds. Play records the target,
 * moves the actor to origin and starts step 0. Each frame Update judges any Select press against
 * the sweet-spot windows, then runs the current step's handler. Each handler ends in
 * TickAnimTimer, which reports each hit once its window has closed, starts the next step through
 * StartCurrentStep, or ends everything through ForceCancel after the last step.
 * SetActorSpriteObject must run before Play, since Play reads actorSpriteObject and origin.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]

public class AttackAnimation : BattleEnum
{
    /// <summary>
    /// One entry of the steps sequence. seconds is the running time of Wait, StepToPosition,
    /// JumpToPosition and TargetStepToPosition steps, and the lifetime handed to a projectile;
    /// spawn steps end on the frame they run whatever seconds holds. positionOffset is added to the
    /// resolved goal for move, projectile and independent-effect steps. An empty spriteAnimName
    /// leaves the actor's current sprite animation playing.
    /// </summary>
    [System.Serializable]
    public class AnimationStep
    {
        public string stepName;
        public float seconds;
        public StepType stepType;
        public GoToPosition goToPosition;
        public Vector3 positionOffset = Vector3.zero;
        public AudioClip sfx;
        public GameObject objectToSpawn;
        public string spriteAnimName = string.Empty;
    }

    /// <summary>
    /// Picks the goal that StartCurrentStep copies into finalPosition. Self means the actor's
    /// position at the start of the step for StepToPosition and JumpToPosition, and the actor's
    /// current position for projectiles and independent effects; for other step types it leaves
    /// finalPosition as the previous step left it.
    /// </summary>
    public enum GoToPosition
    {
        Self,
        Target,
        TargetMeleePosition,
        ActorOrigin,
        TargetOrigin,
    }

    /// <summary>
    /// Selects which handler Update calls each frame for the current step. The Make types spawn
    /// their object and end on the same frame; the others run until their seconds have counted
    /// down.
    /// </summary>
    public enum StepType
    {
        Wait,
        StepToPosition,
        JumpToPosition,
        MakeProjectile,
        MakeScreenFX,
        MakeMelee,
        MakeIndependentPFX,
        TargetStepToPosition,
    }

    /// <summary>
    /// Seconds after Play, measured by timeIntoAnimation, at which each hit lands; Start centres a
    /// sweet-spot window on each. A hit2Time of 0 or below makes the attack single-hit, so the
    /// second window is neither checked nor reported.
    /// </summary>
    public float hit1Time;
	public float hit2Time = 0;  //Only used for 2-hit attacks.

    /// <summary>
    /// Full width of each window, split evenly around the hit time: with hit1Time 0.5, the default
    /// 0.14 gives 0.43 to 0.57.
    /// </summary>
    public float sweetSpotWindowSize = 0.14f;

	public AudioClip hitSFX;
	public AudioClip sweetSpotSFX;
	public AudioClip missSFX;
	public AudioClip dodgeSFX;

	public GameObject sweetSpotScreenFX;

	public AttackAnimation.AnimationStep[] steps;

    /// <summary>
    /// Taken from this GameObject in Start; it is told every hit result, and ForceCancel invokes
    /// its AnimationFinished by name.
    /// </summary>
    [HideInInspector] public Attack attack;

    [HideInInspector] public Vector3 origin;    //Starting position of the Actor.
	[HideInInspector] public GameObject actorSpriteObject;
	[HideInInspector] public SpriteAnimationManager actorSprite;
    /// <summary>
    /// Objects made by melee, projectile and screen-effect steps, destroyed and cleared by
    /// DestroyCreatedObjects when the sequence ends.
    /// </summary>
    [HideInInspector] public List<GameObject> spawnedObjects = new List<GameObject>();

	[HideInInspector] public GameObject targetSpriteObject;
    [HideInInspector] public SpriteAnimationManager targetSprite;
    [HideInInspector] public Vector3 targetOrigin;  //Starting position of the target.
	[HideInInspector] public Vector3 positionMeleeTarget;	//Where the Actor should be when they are melee-imapcting the Target (typically just a point directly in front of the Target).
	[HideInInspector] public float inFrontOffsetX = 14.0f;  //How far in-front-of the target for actor should attack from.
	[HideInInspector] public float actorOffsetZ;	//Temp tracker for Z, so that we can hide them going under the Enemy.

	/// <summary>
	/// canSS comes from Play; attemptedSS blocks further presses once one has counted; hitSS holds
	/// that press's outcome until HandleHitResult reports and clears it; isPlaying gates all of
	/// Update.
	/// </summary>
	[HideInInspector] public bool canSS = true;
    [HideInInspector] public bool attemptedSS;
    [HideInInspector] public bool hitSS;
    [HideInInspector] public bool isPlaying;

	[HideInInspector] public int currentAnimation = -1;   //Signals currently which animation to use.
	[HideInInspector] public int playFrame;

	/// <summary>
	/// Seconds left in the current step, counting down from the step's seconds.
	/// </summary>
	[HideInInspector] public float animTimer;
	[HideInInspector] public float targetHurtAnimationLength = 0.5f;  //Make this equal to the playback time in seconds for the hit/dodge animation.
    
	[HideInInspector] public Vector3 actorOriginThisStep;	//Temp tracker for repeat attacks (like Near-Fizzle).
	/// <summary>
	/// distance sets the move speed of the current step and finalPosition is its goal; jumpApex and
	/// jumpStrength shape the vertical part of JumpToPosition.
	/// </summary>
	[HideInInspector] public float distance;
	[HideInInspector] public Vector3 finalPosition;
	[HideInInspector] public float jumpApex = 0.0f;
	[HideInInspector] public float jumpStrength = 0.0f;

	[HideInInspector] public bool isTargetDodging;

    //Sweet Spot
    [HideInInspector] public float timeIntoAnimation;
    [HideInInspector] public Vector2 sweetSpotWindow1;
    [HideInInspector] public Vector2 sweetSpotWindow2;
    /// <summary>
    /// Each flag is set when its hit is reported, so each hit is reported once per Play;
    /// sentResult2 starts true for single-hit attacks.
    /// </summary>
    [HideInInspector] public bool sentResult1;
    [HideInInspector] public bool sentResult2;

    /// <summary>
    /// The windows are computed only here, so later changes to hit1Time, hit2Time or
    /// sweetSpotWindowSize do not move them. With hit2Time 0 the second window is -0.07 to 0.07,
    /// which DidIHitSweetSpot ignores and Play marks as already reported.
    /// </summary>
    public void Start()
    {
        attack = GetComponent<Attack>();
        sweetSpotWindow1= new Vector2(hit1Time - sweetSpotWindowSize / 2, hit1Time + sweetSpotWindowSize / 2);
        sweetSpotWindow2 = new Vector2(hit2Time - sweetSpotWindowSize / 2, hit2Time + sweetSpotWindowSize / 2);
    }

    /// <summary>
    /// A playing frame advances the clock, then judges any Select press, then runs the current
    /// step's handler, which ticks the step timer and sends due results. A press is judged only
    /// while canSS is set and no earlier press has counted, so at most one press counts per hit;
    /// its sound plays at once, while its result goes out when the window closes.
    /// </summary>
    public void Update()
    {
        if (isPlaying)
        {
            //Timer & Button Prompt
            timeIntoAnimation+= Time.deltaTime;

            // playFrame is 1 on the first playing frame, so the check below ignores a press
            // landing on that frame.
            playFrame += 1;

            if (Input.GetButtonDown("Select"))
            {
                if (canSS)
                {
                    if (!attemptedSS)
                    {
                        if (playFrame > 1)  //Cannot Skip first frame to allow button spamming before attack connects. Cheap cheese otherwise.
                        {
                            attemptedSS = true;

                            // A counted press fixes hitSS now; HandleHitResult later reports it
                            // and picks the target's reaction from it.
                            if (DidIHitSweetSpot())
                            {
                                // A dodging target gets the dodge sound in place of the sweet-spot
                                // or miss sound, when one is set.
                                if (isTargetDodging && dodgeSFX != null)
                                {
                                    audio.PlayOneShot(dodgeSFX);
                                }
                                else if (sweetSpotSFX != null)
                                {
                                    audio.PlayOneShot(sweetSpotSFX);
                                }

                                if (sweetSpotScreenFX != null)
                                {
                                    Instantiate(sweetSpotScreenFX, Vector3.zero, Quaternion.identity); //Screen Flash.
                                }

                                hitSS = true;
                            }
                            else
                            {
                                if (isTargetDodging && dodgeSFX != null)
                                {
                                    audio.PlayOneShot(dodgeSFX);
                                }
                                else if (missSFX != null)
                                {
                                    audio.PlayOneShot(missSFX);
                                }
                                hitSS = false;
                            }
                        }
                    }
                }
            }

            // While isPlaying is true the index stays valid, because TickAnimTimer ends the
            // sequence and clears isPlaying once it passes the last step.
            switch (steps[currentAnimation].stepType)
            {
                case StepType.Wait:
                    Wait();
                    break;
                case StepType.StepToPosition:
                    StepToPosition();
                    break;
                case StepType.JumpToPosition:
                    JumpToPosition();
                    break;
                case StepType.TargetStepToPosition:
                    TargetStepToPosition();
                    break;
                case StepType.MakeMelee:
                    MakeMelee();
                    break;
                case StepType.MakeProjectile:
                    MakeProjectile();
                    break;
                case StepType.MakeScreenFX:
                    MakeScreenFX();
                    break;
                case StepType.MakeIndependentPFX:
                    MakeIndependentPFX();
                    break;
            }
            
        }
    }
	public virtual void Wait()
	{
		TickAnimTimer();
	}
	public virtual void StepToPosition()
	{
		// Speed is distance over the step's seconds, so the whole move fits the step: 20 units in
		// 0.5 seconds is 40 units per second. MoveTowards stops at finalPosition, so a long frame
		// cannot carry the sprite past it.
		actorSpriteObject.transform.position = Vector3.MoveTowards (actorSprite.transform.position, finalPosition, (distance / steps[currentAnimation].seconds) * Time.deltaTime);

		TickAnimTimer();
	}
	/// <summary>
	/// Horizontal motion runs at the same constant speed as StepToPosition. animTimer counts down,
	/// so the first branch below covers the first half of the step, rising toward jumpApex, and the
	/// other falls toward finalPosition.y. The sprite also spins about z toward 360 degrees at
	/// 720/seconds degrees per second, which is 720 for a 1-second step.
	/// </summary>
	public virtual void JumpToPosition()
	{
		Vector3 tempPos = Vector3.zero;
		float angleZ = 0;

		tempPos.z = actorSprite.transform.position.z;

		if(animTimer > steps[currentAnimation].seconds / 2)
		{
			// The vertical speed shrinks as jumpStrength runs down each frame, slowing near the
			// apex; past it jumpStrength goes negative, so the fall speeds up again.
			tempPos.y = Mathf.MoveTowards(actorSprite.transform.position.y, jumpApex, ((distance / steps[currentAnimation].seconds) * Time.deltaTime) * (Mathf.Abs(jumpStrength) * 7));
		}
		else
		{
			tempPos.y = Mathf.MoveTowards(actorSprite.transform.position.y, finalPosition.y, ((distance / steps[currentAnimation].seconds) * Time.deltaTime) * (Mathf.Abs(jumpStrength) * 7));
		}

		jumpStrength -= Time.deltaTime;

		tempPos.x = Mathf.MoveTowards(actorSprite.transform.position.x, finalPosition.x, (distance / steps[currentAnimation].seconds) * Time.deltaTime);

		actorSpriteObject.transform.position = tempPos;

		angleZ = Mathf.MoveTowards(actorSprite.transform.localRotation.eulerAngles.z, 360, (720 / steps[currentAnimation].seconds) * Time.deltaTime);

		actorSpriteObject.transform.localRotation = Quaternion.Euler(0,0,angleZ);

		TickAnimTimer();
	}

	public virtual void TargetStepToPosition()
	{
		// Moves the target sprite, not the actor, at distance/seconds per second; ForceCancel puts
		// it back at targetOrigin.
		targetSpriteObject.transform.position = Vector3.MoveTowards (targetSprite.transform.position, finalPosition, (distance / steps[currentAnimation].seconds) * Time.deltaTime);

		TickAnimTimer();
	}

	/// <summary>
	/// Spawn steps set animTimer to 0, so the TickAnimTimer call below ends the step on this frame.
	/// The melee object sits 5 units along -z from the actor and is parented to the actor's sprite
	/// object, so it follows it.
	/// </summary>
	public virtual void MakeMelee()
	{
		if(steps[currentAnimation].objectToSpawn != null)
		{
			GameObject tempGO = Instantiate(steps[currentAnimation].objectToSpawn, Vector3.one * 9999, Quaternion.identity) as GameObject;
			tempGO.transform.position = actorSprite.transform.position + (Vector3.back * 5);
			tempGO.transform.parent = actorSpriteObject.transform;
            spawnedObjects.Add(tempGO); //So if the target dies and you Fizzle out, we can destroy this.
		}
		animTimer = 0;

		TickAnimTimer();
	}

	public virtual void MakeProjectile()
	{
		if(steps[currentAnimation].objectToSpawn != null)
		{
			// Created at Vector3.one * 9999 and moved to its start at once. Setup hands it the
			// step's seconds as its lifetime and finalPosition as the point to travel to.
			GameObject tempGO = Instantiate(steps[currentAnimation].objectToSpawn, Vector3.one * 9999, Quaternion.identity) as GameObject;
            tempGO.transform.position = actorSprite.transform.position + (Vector3.back * 5);
			tempGO.GetComponent<AttackAnimationProjectile>().Setup(steps[currentAnimation].seconds, finalPosition);
            spawnedObjects.Add(tempGO); //So if the target dies and you Fizzle out, we can destroy this.
		}
		animTimer = 0;

		TickAnimTimer();
	}

	public virtual void MakeScreenFX()
	{
		if(steps[currentAnimation].objectToSpawn != null)
		{
			// Placed at a fixed point on the z axis, not relative to the actor or the target.
			GameObject tempGO = Instantiate(steps[currentAnimation].objectToSpawn, Vector3.back * 19, Quaternion.identity) as GameObject;
			spawnedObjects.Add(tempGO); //So if the target dies and you Fizzle out, we can destroy this.
		}
		animTimer = 0;

		TickAnimTimer();
	}
    //Make a sprite FX that plays somewhere on the x and y plane.
    public virtual void MakeIndependentPFX()
    {
        if (steps[currentAnimation].objectToSpawn != null)
        {
            // Placed at finalPosition as StartCurrentStep resolved it for this step.
            Instantiate(steps[currentAnimation].objectToSpawn, finalPosition, Quaternion.identity);
        }
        animTimer = 0;

        TickAnimTimer();
    }
 
    /// <summary>
    /// Bounds are inclusive. With windows 0.43 to 0.57 and, for hit2Time 1.0, 0.93 to 1.07, a press
    /// at 0.95 seconds counts and one at 0.8 does not.
    /// </summary>
    public virtual bool DidIHitSweetSpot()
    {
        // The second window counts only for two-hit attacks (hit2Time above 0).
        if (timeIntoAnimation >= sweetSpotWindow1.x && timeIntoAnimation <= sweetSpotWindow1.y || hit2Time > 0 && timeIntoAnimation >= sweetSpotWindow2.x && timeIntoAnimation <= sweetSpotWindow2.y)
        {
            return true;
        }
        return false;
    }
	/// <summary>
	/// Every step handler ends here, so results are sent only while a step runs. A result goes out
	/// on the first tick after timeIntoAnimation passes its window's upper bound, whether or not
	/// the player pressed. When animTimer reaches 0 the next step starts, and passing the last step
	/// ends the sequence through ForceCancel.
	/// </summary>
	public virtual void TickAnimTimer()
	{
		animTimer -= Time.deltaTime;

        if (timeIntoAnimation > sweetSpotWindow1.y && !sentResult1)
        {
            sentResult1 = true;
            HandleHitResult();
        }

        if (timeIntoAnimation > sweetSpotWindow2.y && !sentResult2)
        {
            sentResult2 = true;
            HandleHitResult();
        }

        if (animTimer <= 0)
        {
            currentAnimation++;

            if (currentAnimation >= steps.Length)
            {
                ForceCancel();
            }
            else
            {
                StartCurrentStep();
            }
        }
	}
    /// <summary>
    /// With sweet spots disabled, the attack is always told false. On a sweet spot the target plays
    /// its sweet-spot animation; otherwise it plays the hurt animation with the hit sound. A
    /// dodging target plays the dodge animation and sound in their place.
    /// </summary>
    public virtual void HandleHitResult()
    {
        if (canSS)
        {
            attack.HitResult(hitSS);
        }
        else
        {
            attack.HitResult(false);
        }

        if (hitSS)
        {
            TargetPlaySweetSpotAnimation();
        }
        else
        {
            TargetPlayHitAnimation();

            if (isTargetDodging && dodgeSFX != null)
            {
                audio.PlayOneShot(dodgeSFX);
            }
            else if (hitSFX != null)
            {
                audio.PlayOneShot(hitSFX);
            }
        }
        //Reset state
        if (attemptedSS && hitSS && !sentResult2)
        {
            attemptedSS = false;
        }
        hitSS = false;
    }
	/// <summary>
	/// Called by Play for step 0 and by TickAnimTimer for each later step. It clears the rotation a
	/// jump leaves behind, records where the actor starts this step, plays the step's sprite
	/// animation and sound, then resolves finalPosition and distance for the step type.
	/// </summary>
	public virtual void StartCurrentStep()
	{
		animTimer = steps[currentAnimation].seconds;

		actorSpriteObject.transform.localRotation = Quaternion.identity;

		actorOriginThisStep = actorSpriteObject.transform.position;

		if(steps[currentAnimation].spriteAnimName != string.Empty)
		{
			actorSprite.Play(steps[currentAnimation].spriteAnimName);
		}

		if(steps[currentAnimation].sfx != null)
		{
			audio.PlayOneShot(steps[currentAnimation].sfx);
		}

		//sets pos
		if(targetOrigin.x > origin.x)
		{
			positionMeleeTarget = targetSpriteObject.transform.position + (inFrontOffsetX * Vector3.left);  //offsets, relying on Abs.
		}
		else
		{
			positionMeleeTarget = targetSpriteObject.transform.position + (inFrontOffsetX * Vector3.right);  //offsets, relying on Abs.
		}

		GoToPosition tempGoToPos = steps[currentAnimation].goToPosition;

		if(tempGoToPos == GoToPosition.ActorOrigin)
		{
			finalPosition = origin;
		}
		else if(tempGoToPos == GoToPosition.Target)
		{
			finalPosition = targetSpriteObject.transform.position;
		}
		else if(tempGoToPos == GoToPosition.TargetMeleePosition)
		{
			finalPosition = positionMeleeTarget;
		}
		else if(tempGoToPos == GoToPosition.TargetOrigin)
		{
			finalPosition = targetOrigin;
		}
		else if(tempGoToPos == GoToPosition.Self)
		{
			// Self keeps move steps where they began, so their positionOffset alone sets the move.
			switch(steps[currentAnimation].stepType)
			{
				case StepType.StepToPosition:
				case StepType.JumpToPosition:
                    finalPosition = actorOriginThisStep;
					distance = 0;
					break;
				case StepType.MakeProjectile:
                case StepType.MakeIndependentPFX:
                    finalPosition = actorSpriteObject.transform.position;
				break;
			}
		}

		switch(steps[currentAnimation].stepType)
		{
			case StepType.StepToPosition:
				finalPosition += steps[currentAnimation].positionOffset;
				distance = Vector3.Distance(actorOriginThisStep, finalPosition);
			break;

			case StepType.JumpToPosition:
				finalPosition += steps[currentAnimation].positionOffset;
				// A jump's distance counts only x, and the apex is half of it above origin.y: a
				// 30-unit jump peaks 15 above origin.y. jumpStrength starts at half the step, so
				// it reaches 0 at the midpoint.
				distance = Mathf.Abs(actorOriginThisStep.x - finalPosition.x);
				jumpApex = origin.y + (distance / 2);
				jumpStrength = steps[currentAnimation].seconds / 2;
			break;

			case StepType.TargetStepToPosition:
				finalPosition += steps[currentAnimation].positionOffset;
				distance = Vector3.Distance(targetSpriteObject.transform.position, finalPosition);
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
		
		// Projectiles and independent effects keep the z of -11 set above.
		if(steps[currentAnimation].stepType != StepType.MakeProjectile && steps[currentAnimation].stepType != StepType.MakeIndependentPFX)
		{
			finalPosition.z = -10;	//By default, attacks go forward in front of the target.
		}
	}

	/// <summary>
	/// TickAnimTimer calls this after the last step. It reports a first hit not yet sent, destroys
	/// spawned objects, returns both sprites to idle at their origins and resets state so Update
	/// stops. Attack.AnimationFinished is invoked 0.05 seconds later.
	/// </summary>
	public virtual void ForceCancel()
	{
        if (!sentResult1)
        {
            sentResult1 = true;
            HandleHitResult();
        }

        DestroyCreatedObjects();

		actorSprite.Play("idle");
		targetSprite.Play("idle");

		actorSpriteObject.transform.position = origin;
		targetSpriteObject.transform.position = targetOrigin;

		actorSpriteObject.transform.localRotation = Quaternion.identity;

		ResetTempVariables();

        attack.Invoke("AnimationFinished", 0.05f); //Just to give us some space.
	}

	/// <summary>
	/// isPlaying false stops Update. The sweet-spot windows and sentResult flags are left for Play
	/// to set.
	/// </summary>
	public void ResetTempVariables()
	{
        isPlaying = false;
        hitSS = false;
        attemptedSS = false;
        animTimer = 0;
		currentAnimation = 0;
		playFrame = 0;
		actorOriginThisStep = Vector3.zero;
    }

    /// <summary>
    /// Entries destroyed elsewhere, such as a projectile whose lifetime ran out, compare equal to
    /// null and are skipped.
    /// </summary>
    public void DestroyCreatedObjects()
    {
        foreach (GameObject go in spawnedObjects)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        spawnedObjects.Clear();
    }
    
    /// <summary>
    /// Both target reactions return the target to idle after targetHurtAnimationLength seconds,
    /// through a named Invoke on this component.
    /// </summary>
    public virtual void TargetPlaySweetSpotAnimation()
    {
        if (!isTargetDodging)
        {
            targetSprite.Play("sweetspot");
        }
        else
        {
            targetSprite.Play("dodge");
        }

        Invoke("ResetTargetAnimationToIdle", targetHurtAnimationLength);
    }

    public virtual void TargetPlayHitAnimation()
    {
        if (!isTargetDodging)
        {
            targetSprite.Play("hurt");
        }
        else
        {
            targetSprite.Play("dodge");
        }

        Invoke("ResetTargetAnimationToIdle", targetHurtAnimationLength);
    }

    public virtual void ResetTargetAnimationToIdle()
    {
        targetSprite.Play("idle");
    }

    /// <summary>
    /// The target's position at this call becomes targetOrigin, which ForceCancel restores.
    /// sentResult2 starts true for single-hit attacks, so TickAnimTimer never reports a second hit.
    /// Play ends by starting step 0.
    /// </summary>
    public virtual void Play(GameObject newTargetSpriteGO, SpriteAnimationManager SOsprite, bool newTargetDodge = false, bool sweetSpotEnabled = true)
    {
        //Sweet spot params & init.
        timeIntoAnimation = 0;
        sentResult1 = false;
        if(hit2Time > 0)
        {
            sentResult2 = false;    //For 2 hits.
        }
        else
        {
            sentResult2 = true;     //1 hit.
        }

        canSS = sweetSpotEnabled;   //This needs to be set.

        actorSpriteObject.transform.position = origin;  //We just start there anyway.

        isTargetDodging = newTargetDodge;

        targetSpriteObject = newTargetSpriteGO;
        targetSprite = SOsprite;
        targetOrigin = new Vector3(targetSpriteObject.transform.position.x, targetSpriteObject.transform.position.y, targetSpriteObject.transform.position.z);
 
        //Define position of target we use this to keep them from going underneath the target
        if (targetOrigin.x > origin.x)
        {
            positionMeleeTarget = targetOrigin + (inFrontOffsetX * Vector3.left);  //offsets, relying on Abs.
        }
        else
        {
            positionMeleeTarget = targetOrigin + (inFrontOffsetX * Vector3.right);  //offsets, relying on Abs.
        }
        //Start
        isPlaying = true;

        currentAnimation = 0;
        playFrame = 0;

        StartCurrentStep();
    }

    /// <summary>
    /// origin is the sprite object's position at this call; Play and ForceCancel return the actor
    /// there.
    /// </summary>
    public void SetActorSpriteObject(GameObject SO)
    {
        actorSpriteObject = SO;
        origin = new Vector3(actorSpriteObject.transform.position.x, actorSpriteObject.transform.position.y, actorSpriteObject.transform.position.z);

        actorSprite = SO.GetComponent<SpriteAnimationManager>();
    }
    /// <summary>
    /// Plays a pose outside the step sequence and returns the actor to idle after playLength
    /// seconds.
    /// </summary>
    public void PlaySelfAnimation(string newAnimationName, float playLength)
    {
        actorSprite.Play(newAnimationName);  //Play this Actor's action pose.
        Invoke("ReturnSelfToIdle", playLength);
    }

    public void ReturnSelfToIdle()
    {
        actorSprite.Play("idle");
    }
}

/*
 * Runs one enemy's battle turns as a state machine that Update polls each frame. StartTurn,
 * StartPreemptive and StartDeathAttack set the state, and each handler moves the state on at once
 * so that it runs for a single frame. A normal turn ticks conditions, waits for the returned
 * delay, then DecideAction picks the qualifying action with the highest priority and ConfirmAction
 * launches it at its targets. EndTurn hands control back to actor.EndTurn, or returns to
 * Preemptive while preemptive attacks remain. Die runs the death attack first when one is set.
 */
using UnityEngine;

public class Enemy : Stats
{
	public ParticleSystem preparedPFX;
	
	/// <summary>
	/// Used in order, one per Preemptive pass, indexed by currentPreemptive.
	/// </summary>
	public EnemyAttack[] preemptiveAttacks = new EnemyAttack[0];
	
	[System.Serializable]
	public class EnemyAction
	{
		public string actionName;
		public EnemyAttack attack;
		public ActionParameters parameter1;
		public ActionParameters parameter2;
		
		/// <summary>
		/// Thresholds for parameter1 and parameter2; CheckActionParameter treats 0 as 1.
		/// </summary>
		public int x1 = 1;
		public int x2 = 1;
		
		public int priority = 1; //higher the number, the higher the use priority
		/// <summary>
		/// Raised by DecideAction on each pick and read by HasBeenUsedLessThanXTimes.
		/// </summary>
		[HideInInspector]
		public int timesUsed;
	}
	
	public enum ActionParameters
	{
		Always,
		HPGreaterThanX,
		HPLessThanX,
		TurnNumberEqualsX,
		TurnNumberGreaterThanX,
		TurnNumberLessThanX,
		EveryXTurns,
		RandomXPercent,
		EnemiesAliveEqualsX,
		HasBeenUsedLessThanXTimes,
		/// <summary>
		/// Its x is cast to BattleEnum.Condition and that condition's counter is tested.
		/// </summary>
		HasConditionNumberX,

	}
	
	/// <summary>
	/// Interrupt and DieAfterThisTurn have no case in Update, so while in them the enemy idles like
	/// Waiting.
	/// </summary>
	public enum State
	{
		Active,
		Waiting,
		Preemptive,
		Interrupt,
		DeathAttack,
		DieAfterThisTurn
	}
	
	public GameObject[] altVersions; //change into these at certain hp levels
	
	public GameObject targetingCursorPosition;
	public GameObject healthBar;
	public GameObject healthBarBg;
	/// <summary>
	/// Full-health bar length, set in Start.
	/// </summary>
	float maxBarLength;
	
	State state = State.Waiting;
	
	public EnemyAction[] actions;
	EnemyAttack currentAttack;
	
	public EnemyAttack deathAttack;
	
	/// <summary>
	/// Count of preemptive attacks launched; nothing here resets it, and EndTurn compares it with
	/// preemptiveAttacks.Length.
	/// </summary>
	int currentPreemptive;
	
	public override void Start()
	{
		actor = GetComponent<Actor>();

		StatsSetup();
		
		// For example, maxHp 60 gives 0.4 + 2 = 2.4.
		maxBarLength = 0.4f + maxHp/30f;
		
		SetupAttacks();
		
		GraphicsSetup();
		
		UpdateStatsGui();


		// The Prepared effect stays off until EndTurn finds the Prepared condition active.
		if(preparedPFX!=null)
		{
			preparedPFX.Stop();
		}
	}
	
	void Update()
	{
		// Idle is replayed whenever no clip is playing; while dead, dead is replayed every frame.
		if(!(sprite.IsPlaying()) && !AmIDead())
		{
			sprite.Play("idle");
		}
		else if(AmIDead())
		{
			sprite.Play("dead");
		}

		switch (state)
		{
			case State.Active:
				Active();
				break;
			case State.Waiting:
				Waiting ();
				break;
			case State.Preemptive:
				Preemptive ();
				break;
			case State.DeathAttack:
				DeathAttack();
				break;
		default:
			break;
		}
	}
	
	void SetupAttacks()
	{
		foreach(EnemyAction act in actions)
		{
			// Each action's attack must be set up before ConfirmAction can start it.
			act.attack.Setup(actor, this, sprite.gameObject);
		}
		
		if(deathAttack != null)
		{
			deathAttack.Setup(actor, this, sprite.gameObject);
		}
	}

	void Active()
	{
		// Leaving Active first keeps the Invoke below from being scheduled again on the next
		// frame.
		state = State.Waiting;
		
		// Ticking can kill the enemy, and the returned float is how long to wait before acting.
		float delayTime = TickConditions();
		
		if(AmIDead())
		{
			EndTurn(); //for bleeding to death
		}
		else
		{
			ReloadConditionGUI();
			// Invoke goes by name, so this string must match the method below.
			Invoke("DelayedAction", delayTime);
		}
	}
	void DelayedAction()
	{
		// Death is checked again because time has passed since the conditions ticked.
		if(!AmIDead())
		{
			DecideAction();
			
			ConfirmAction();
		}
		else
		{
			EndTurn(); //for bleeding to death
		}
	}
	
	void Preemptive()
	{
		// Once every preemptive attack has been launched, EndTurn leaves the Preemptive state.
		if(currentPreemptive>=preemptiveAttacks.Length)
		{
			EndTurn();
		}
		else
		{
			state = State.Waiting;
			
			// Single-target schemes always take ally or enemy 0, and Self uses a modifier of 1
			// instead of currentAttackPercentModifier. A scheme with no case launches nothing, but
			// the index still advances.
			switch (preemptiveAttacks[currentPreemptive].targetType)
			{
			case BattleEnum.TargetScheme.Ally:
				Stats target = actor.GetAllyByNumber(0).GetComponent<Stats>();
				preemptiveAttacks[currentPreemptive].StartAttack(target, target.gameObject, target.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			case BattleEnum.TargetScheme.Self:
				preemptiveAttacks[currentPreemptive].StartAttack(this, this.gameObject, ReturnSprite(), atk, 1f);
				break;
			case BattleEnum.TargetScheme.Enemy:
				Stats t = actor.GetEnemyByNumber(0).GetComponent<Stats>();
				preemptiveAttacks[currentPreemptive].StartAttack(t, t.gameObject, t.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			case BattleEnum.TargetScheme.AllEnemies:
				Stats[] statz = actor.manager.ReturnAllActiveEnemyStats();
				SpriteAnimationManager[] sprites = new SpriteAnimationManager[statz.Length];
				for(int i = 0; i<statz.Length; i++)
				{
					sprites[i] = statz[i].ReturnSprite();
				}
				
				preemptiveAttacks[currentPreemptive].StartMultitargetAttack(statz, sprites, atk, currentAttackPercentModifier);
				
				break;
			case BattleEnum.TargetScheme.AllAllies:
				Stats[] st = actor.manager.ReturnAllActiveAllyStats();
				SpriteAnimationManager[] spritez = new SpriteAnimationManager[st.Length];
				for(int i = 0; i<st.Length; i++)
				{
					spritez[i] = st[i].ReturnSprite();
				}
				
				preemptiveAttacks[currentPreemptive].StartMultitargetAttack(st, spritez, atk, currentAttackPercentModifier);
				break;
			}
			
			currentPreemptive++;
		}
	}
	
	void DeathAttack()
	{
		// DieAfterThisTurn makes EndTurn call ActuallyDie after handing control back.
		state = State.DieAfterThisTurn;
		
		if(deathAttack!=null)
		{
			currentAttack = deathAttack;
			// If knockdown or sleep is active, ConfirmAction ends the turn instead of attacking.
			ConfirmAction();
		}
		else
		{
			EndTurn();
		}
	}
	
	void Waiting()
	{

	}
	
	void ConfirmAction()
	{
		// A turn is lost to Knockdown or Sleep, and only Knockdown is cleared.
		if(conditions[BattleEnum.Condition.Knockdown]<=0 && conditions[BattleEnum.Condition.Sleep]<=0)
		{
			switch (currentAttack.GetTargetScheme())
			{
				case BattleEnum.TargetScheme.Ally:
					Stats target = actor.GetAllyByNumber(0).GetComponent<Stats>();
					currentAttack.StartAttack(target, target.gameObject, target.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.TargetScheme.Enemy:
					Stats t = actor.GetEnemyByNumber(0).GetComponent<Stats>();
					currentAttack.StartAttack(t, t.gameObject, t.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.TargetScheme.AllAllies:
					Stats[] allyStats = actor.manager.ReturnAllActiveAllyStats();
					SpriteAnimationManager[] allySprites = new SpriteAnimationManager[allyStats.Length];
					for(int i = 0; i<allyStats.Length; i++)
					{
						allySprites[i] = allyStats[i].ReturnSprite();
					}
					
					currentAttack.StartMultitargetAttack(allyStats, allySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.TargetScheme.AllEnemies:
					Stats[] enemyStats = actor.manager.ReturnAllActiveEnemyStats();
					SpriteAnimationManager[] enemySprites = new SpriteAnimationManager[enemyStats.Length];
					for(int i = 0; i<enemyStats.Length; i++)
					{
						enemySprites[i] = enemyStats[i].ReturnSprite();
					}
					
					currentAttack.StartMultitargetAttack(enemyStats, enemySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.TargetScheme.Self:
					currentAttack.StartAttack(this, this.gameObject, ReturnSprite(), atk, currentAttackPercentModifier);
					break;
			}
			
		}
		else
		{
			conditions[BattleEnum.Condition.Knockdown] = 0;
			EndTurn();
		}
		
		// Prepared is used up by this turn whether it attacked or was skipped. On a skip, EndTurn
		// has already restarted the effect, and it is stopped here.
		if(conditions[BattleEnum.Condition.Prepared]>0)
		{
			if(preparedPFX!=null)
			{
				preparedPFX.Stop();
			}
			
			conditions[BattleEnum.Condition.Prepared] = 0;
			ReloadConditionGUI();
		}
	}
	
	void DecideAction()
	{
		// Indices into actions, so the chosen entry's timesUsed can be raised.
		System.Collections.Generic.List<int> plausibleAttacks = new System.Collections.Generic.List<int>();
		
		for(int i = 0; i<actions.Length; i++)
		{
			if(CheckIfActionQualifies(actions[i]))
			{
				plausibleAttacks.Add(i);
			}
		}

		if(plausibleAttacks.Count>0)
		{
			// The test below is strictly greater, so ties keep the earliest index, and a priority
			// of 0 or less never beats the start value, which leaves index 0.
			int highestPriority = 0;
			int attackWithHighestPriority = 0;
			for(int i = 0; i<plausibleAttacks.Count; i++)
			{
				if(actions[plausibleAttacks[i]].priority>highestPriority)
				{
					highestPriority = actions[plausibleAttacks[i]].priority;
					attackWithHighestPriority = plausibleAttacks[i];
				}
			}
		
			currentAttack = actions[attackWithHighestPriority].attack;
			actions[attackWithHighestPriority].timesUsed++;
		}
		else //by default, it uses the action in the 0 position
		{
			// When nothing qualifies, entry 0 is used, so actions must not be empty.
			currentAttack = actions[0].attack;
			actions[0].timesUsed++;
		}
	}
	
	bool CheckIfActionQualifies(EnemyAction theAction)
	{
		// Both parameters must pass; set one to Always to use a single condition. timesUsed counts
		// every pick, the fallback's included.
		if(CheckActionParameter(theAction.parameter1, theAction.x1, theAction.timesUsed) &&
		   CheckActionParameter(theAction.parameter2, theAction.x2, theAction.timesUsed))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	bool CheckActionParameter(ActionParameters param, int paramVal, int timesUsed)
	{
		// 0 becomes 1 for every parameter, which also keeps EveryXTurns from taking a modulo by
		// zero; HPLessThanX with 0 then means hp < 1.
		if(paramVal==0)
		{
			paramVal = 1;
		}
		
		switch (param)
		{
			case ActionParameters.Always:
				return true;
			case ActionParameters.HPGreaterThanX:
				if(hp>paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.HPLessThanX:
				if(hp<paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.TurnNumberEqualsX:
				// myTurnCount is raised in StartTurn before the action is chosen, so the first
				// turn is 1.
				if(paramVal==myTurnCount)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.TurnNumberGreaterThanX:
				if(myTurnCount>paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.TurnNumberLessThanX:
				if(myTurnCount<paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.EveryXTurns:
				// With x = 3 this passes on turns 3, 6, 9 and so on.
				if(myTurnCount % paramVal ==0)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.RandomXPercent:
				// Random.Range with ints excludes the maximum, giving 0 to 99, so x = 25 passes
				// about a quarter of the time; it is rolled again on every check.
				if(Random.Range(0, 100)<paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.EnemiesAliveEqualsX:
				if(actor.HowManyEnemiesAreAlive()==paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.HasBeenUsedLessThanXTimes:
				if(timesUsed<paramVal)
				{
					return true;
				}
				else
				{
					return false;
				}
			case ActionParameters.HasConditionNumberX:
				if(conditions[(BattleEnum.Condition)paramVal]>0)
				{
					return true;
				}
				else
				{
					return false;
				}
		default:
			return false;
		}
	}
	
	public override void UpdateStatsGui()
	{
		// For example, maxHp 60 gives maxBarLength 2.4; at hp 30 the fraction is 0.5, the bar's
		// scale is 1.2, and it shifts left by 5 × (2.4 − 1.2) = 6 units, one unit toward −z.
		float fraction = (float)hp/(float)maxHp;
		healthBarBg.transform.localScale = new Vector3(maxBarLength, 0.2f, 1f);
		healthBar.transform.localScale = new Vector3(maxBarLength*fraction, 0.2f, 1f);
		healthBar.transform.position = healthBarBg.transform.position + Vector3.left*5*(maxBarLength-fraction*maxBarLength) + Vector3.back;
	}
	
	public void ShowHealthBars(bool show)
	{
		if(show)
		{
			healthBar.renderer.enabled = true;
			healthBarBg.renderer.enabled = true;
		}
		else
		{
			healthBar.renderer.enabled = false;
			healthBarBg.renderer.enabled = false;
		}
	}
	
	public void StartPreemptive()
	{
		// z = −5 brings the enemy forward while it acts.
		transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		if(preemptiveAttacks.Length>0)
		{
			foreach(EnemyAttack preemptiveAttack in preemptiveAttacks)
			{
				preemptiveAttack.Setup(actor, this, sprite.gameObject);
			}
			state = State.Preemptive;
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			EndTurn();
		}
	}
	
	public void StartInterruptAttack()
	{
		// Interrupt has no Update case, so the enemy idles until another Start call.
		state = State.Interrupt;
	}
	
	public void StartTurn()
	{
		ShowHealthBars(false);
		myTurnCount++;
		transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		state = State.Active;
	}
	
	public void StartDeathAttack()
	{
		ShowHealthBars(false);
		// A death attack also counts as a turn for the turn-based parameters.
		myTurnCount++;
		transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		state = State.DeathAttack;
	}
	
	public void EndTurn()
	{
		// The effect is restarted only if it is not already playing.
		if(conditions[BattleEnum.Condition.Prepared]>0)
		{
			if(preparedPFX!=null && preparedPFX.isPlaying == false)
			{
				preparedPFX.Play();
			}
		}
		
		// actor.EndTurn runs before ActuallyDie marks the enemy dead.
		if(state == State.DieAfterThisTurn)
		{
			state = State.Waiting;
			actor.EndTurn();
			ActuallyDie();
		}
		else if(currentPreemptive>=preemptiveAttacks.Length)
		{
			state = State.Waiting;
			ReloadConditionGUI();
			ShowHealthBars(true);
			actor.EndTurn();
		}
		else
		{
			state = State.Preemptive;
		}
	}
	
	public Vector3 ReturnTargetPosition()
	{
		return targetingCursorPosition.transform.position;
	}
	
	public override void Die()
	{
		// A second Die on a dead enemy does nothing. With a death attack, the actor is told to
		// schedule it and ActuallyDie is put off.
		if(!AmIDead())
		{
			if(deathAttack==null)
			{
				ActuallyDie();
			}
			else
			{
				state = State.Waiting;
				actor.ManageDeathAttackInterrupt();
			}
		}
	}
	
	void ActuallyDie()
	{
		// isDead is set before actor.IDied, so AmIDead already reports death during that call.
		isDead = true;
		ResetConditions();

		actor.IDied();
		sprite.Play("dead");
		
		foreach(ParticleSystem p in particleSystems)
		{
			p.Stop();
		}
		
		// The body is removed by name after 1.2 seconds, once the dead clip has started.
		Invoke("ExplodeBody", 1.2f);
	}
	
}

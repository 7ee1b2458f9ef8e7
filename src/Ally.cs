using UnityEngine;
using System.Collections.Generic;

public class Ally : Stats {

	//======================
	//*Fields
	//======================

	//public fields
	public GameObject impulsePFX;
	public bool isMainCharacter;
	
	public GameObject targetingCursorPosition;
	[HideInInspector]
	public AllyAttack attack0;
	[HideInInspector]
	public AllyAttack attack1;
	[HideInInspector]
	public AllyAttack attack2;
	[HideInInspector]
	public AllyAttack attack3;
	
	
	//private fields
	private int currentPreemptive;
	
	//active ally fields
	//shared
	private GuiRingManager gui;
	private GuiPlayerStats statsGui;
	
	private int currentSelection;
	private Vector2 playerCenterPoint;
	
	//flow control
	private float timeUntilNextMenuSelectionWhileHoldingButton;
	
	//consumable items
	[HideInInspector]
	public List<GameObject> consumableObjects = new List<GameObject>();
	[HideInInspector]
	public List<Consumable> consumables = new List<Consumable>();
	[HideInInspector]
	public BattleEnum.TargetScheme[] consumableTargets = new BattleEnum.TargetScheme[5];
	[HideInInspector]
	public string[] consumableTitles = new string[5];
	[HideInInspector]
	public string[] consumableDescriptions = new string[5];
	
	//Stats
	private bool holdingButton = true;
	private float timeBetweenMenuSelectionsWhileHoldingButton = 0.15f;
	private int baseSpeed = 10;
	private int coins;
	private int totalSpeed;
	
	//impulse stats
	private int impulse;
	private int impulseMax = 100;
	
	//attack info
	private BattleEnum.TargetScheme[] attackSchemeByOption = new BattleEnum.TargetScheme[4];
	private BattleEnum.AttackSlot[] attackSlotByOption = new BattleEnum.AttackSlot[4];
	private int[] attackJuiceCostByOption = new int[4];
	private string[] attackTitlesByOption = new string[4];
	private string[] attackDescByOption = new string[4];
	
	//preemptive
	private AllyAttack[] preemptiveAttacks = new AllyAttack[0];
	
	//state info
	private Ally.State state = Ally.State.Waiting;
	
	
	
	//======================
	//*Setup
	//======================

	//done last, sets up stats
	public override void StatsSetup()
	{
		if(!isMainCharacter)
		{
			hp = maxHp;
			jp = maxJp;
		}
		UpdateStatsGui();
		ReloadConditionGUI();
	}
	
	public override void InterruptsSetup()
	{
		//do nothing for ally
	}
	
	public void SetMainCharacterStatus(int newHp, int newMaxHp, int newJp, int newMaxJp, int newPrep, int bonusSpeed, int newImpulse, int newCoins, int newAttack, int newDefense, Material newSpriteMaterial)
	{
		hp = newHp;
		maxHp = newMaxHp;
		
		jp = newJp;
		maxJp = newMaxJp;
		
		sp = newPrep;
		totalSpeed = baseSpeed + bonusSpeed;
		impulse = newImpulse;
		
		coins = newCoins;
		
		atk = newAttack;
		def = newDefense;
		
		sprite.renderer.material = newSpriteMaterial;
		
		UpdateStatsGui();
	}
	
	//done second, sets up weapons
	public void SetMainCharacterWeapons(GameObject newWep1, GameObject newWep2, GameObject newWep3, GameObject newWep4)
	{
		//instantiate first weapon
		GameObject wep = Instantiate(newWep1, transform.position, Quaternion.identity) as GameObject;
		// Weapons are parented to this actor so they move with it and are destroyed with it; slots
		// 0 and 1 are required, since newWep1 and newWep2 are used without a null check.
		wep.transform.parent = transform;
		AllyAttack attack = wep.GetComponent<AllyAttack>();
		attack.SetSlot(BattleEnum.AttackSlot.Slot0);
		attack0 = attack;
			
		//instantiate second weapon
		wep = Instantiate(newWep2, transform.position, Quaternion.identity) as GameObject;
		wep.transform.parent = transform;
		attack = wep.GetComponent<AllyAttack>();
		attack.SetSlot(BattleEnum.AttackSlot.Slot1);
		attack1 = attack;
			
		if(newWep3 != null)//instantiate third weapon
		{
			wep = Instantiate(newWep3, transform.position, Quaternion.identity) as GameObject;
			wep.transform.parent = transform;
			attack = wep.GetComponent<AllyAttack>();
			attack.SetSlot(BattleEnum.AttackSlot.Slot2);
			attack2 = attack;
		}
			
		if(newWep4 != null)//instantiate fourth weapon
		{
			wep = Instantiate(newWep4, transform.position, Quaternion.identity) as GameObject;
			wep.transform.parent = transform;
			attack = wep.GetComponent<AllyAttack>();
			attack.SetSlot(BattleEnum.AttackSlot.Slot3);
			attack3 = attack;
		}
	}
	
	//done third, sets up relics
	public void SetMainCharacterRelics(List<GameObject> newRelics)
	{	
		//create a list and template for reference
		interruptListeners = new List<AllyInterruptListener>();
		
		//check all relics
		for( int i = 0; i < newRelics.Count; i++)
		{
			//type check the relic
			Relic r = newRelics[i].GetComponent<Relic>();
			// Only Interrupt relics become interrupt listeners here; every other relic type is
			// skipped.
			if( r.ReturnRelicTypeAsInt() != (int)Relic.RelicType.Interrupt) { continue; }
			
			//it is an interrupt, instantiate as gameobject
			GameObject wep = Instantiate(r.ReturnAttackObject(), transform.position, Quaternion.identity) as GameObject;
			wep.transform.parent = transform;
			AllyInterruptListener attack = wep.GetComponent<AllyInterruptListener>();
			attack.SetupLinkedAttack(actor, this, sprite.gameObject);
			interruptListeners.Add(attack);
		}
	}
	
	//done fourth, sets up consumables
	public void SetMainCharacterConsumables(List<GameObject> newConsumables)
	{
		//store the gameobjects
		consumableObjects = newConsumables;
		
		//create a list of consumable references
		consumables.Clear();
		
		//instantiate all consumables, add them to items list
		foreach(GameObject g in newConsumables)
		{	
			//instantiate item, store reference
			GameObject cons = Instantiate(g, Vector3.zero, Quaternion.identity) as GameObject;
			cons.transform.parent = transform;
			consumables.Add(cons.GetComponent<Consumable>());
		}
	}
	
	//done last, sets up attack gui
	public void LinkToGui (GuiRingManager newGUI)
	{
		gui = newGUI;
		SetupAttacks();
	}
	
	public void LinkToPlayerStatsGui (GuiPlayerStats newStatsGui)
	{
		statsGui = newStatsGui;
	}
	
	//seems to have to be done early
	public void SetupAttacks()
	{
		attack0.Setup(actor, this, sprite.gameObject);
		attack1.Setup(actor, this, sprite.gameObject);
		
		if(attack2 != null)
		{
			attack2.Setup(actor, this, sprite.gameObject);
		}
		if(attack3 != null)
		{
			attack3.Setup(actor, this, sprite.gameObject);
		}
		
		AssignAttackMaterialsAndOptions();
	}
	
	public void AssignAttackMaterialsAndOptions()
	{
		//set for updating attack number of options
		int numberOfAttackOptions = 0;
		// The slot and scheme tables are rebuilt on every call so that a slot left empty cannot
		// keep a stale entry from an earlier layout.
		attackSlotByOption = new BattleEnum.AttackSlot[4];
		attackSchemeByOption = new BattleEnum.TargetScheme[4];
		
		List<Material> attackIcons = new List<Material>();
		
		//always add the first attack
		attackSlotByOption[0] = BattleEnum.AttackSlot.Slot0;
		attackSchemeByOption[0] = attack0.GetTargetScheme();
		attackJuiceCostByOption[0] = attack0.GetJuiceCost();
		attackTitlesByOption[0] = attack0.GetTitle();
		attackDescByOption[0] = attack0.GetDescription();
		attackIcons.Add(attack0.GetMaterial());
		numberOfAttackOptions++;
		
		//add the second attack if it exists
		if(attack1 != null)
		{
			attackSlotByOption[1] = BattleEnum.AttackSlot.Slot1;
			attackSchemeByOption[1] = attack1.GetTargetScheme();
			attackJuiceCostByOption[1] = attack1.GetJuiceCost();
			attackTitlesByOption[1] = attack1.GetTitle();
			attackDescByOption[1] = attack1.GetDescription();
			attackIcons.Add(attack1.GetMaterial());
			numberOfAttackOptions++;
			
			//add the third attack if it exists
			if(attack2 != null)
			{
				attackSlotByOption[2] = BattleEnum.AttackSlot.Slot2;
				attackSchemeByOption[2] = attack2.GetTargetScheme();
				attackJuiceCostByOption[2] = attack2.GetJuiceCost();
				attackTitlesByOption[2] = attack2.GetTitle();
				attackDescByOption[2] = attack2.GetDescription();
				attackIcons.Add(attack2.GetMaterial());
				numberOfAttackOptions++;
				
				//add the fourth attack if it exists
				if(attack3 != null)
				{
					attackSlotByOption[3] = BattleEnum.AttackSlot.Slot3;
					attackSchemeByOption[3] = attack3.GetTargetScheme();
					attackJuiceCostByOption[3] = attack3.GetJuiceCost();
					attackTitlesByOption[3] = attack3.GetTitle();
					attackDescByOption[3] = attack3.GetDescription();
					attackIcons.Add(attack3.GetMaterial());
					numberOfAttackOptions++;
				}
			}
			//if there is no third but there is a fourth
			else if(attack3 != null)
			{
				// Options are packed with no gaps: with attacks in slots 0, 1 and 3, option 2 maps
				// to Slot3, so option indices and slot numbers can differ.
				attackSlotByOption[2] = BattleEnum.AttackSlot.Slot3;
				attackSchemeByOption[2] = attack3.GetTargetScheme();
				attackJuiceCostByOption[2] = attack3.GetJuiceCost();
				attackTitlesByOption[2] = attack3.GetTitle();
				attackDescByOption[2] = attack3.GetDescription();
				attackIcons.Add(attack3.GetMaterial());
				numberOfAttackOptions++;
			}
		}
		//if there is no second but there is a third
		else if(attack2 != null)
		{
			// attackSlotByOption is the only map from a menu option back to a weapon slot, and
			// ExecuteAction relies on it.
			attackSlotByOption[1] = BattleEnum.AttackSlot.Slot2;
			attackSchemeByOption[1] = attack2.GetTargetScheme();
			attackJuiceCostByOption[1] = attack2.GetJuiceCost();
			attackTitlesByOption[1] = attack2.GetTitle();
			attackDescByOption[1] = attack2.GetDescription();
			attackIcons.Add(attack2.GetMaterial());
			numberOfAttackOptions++;
			
			//add the fourth attack if it exists
			if(attack3 != null)
			{
				attackSlotByOption[2] = BattleEnum.AttackSlot.Slot3;
				attackSchemeByOption[2] = attack3.GetTargetScheme();
				attackJuiceCostByOption[2] = attack3.GetJuiceCost();
				attackTitlesByOption[2] = attack3.GetTitle();
				attackDescByOption[2] = attack3.GetDescription();
				attackIcons.Add(attack3.GetMaterial());
				numberOfAttackOptions++;
			}
		}
		//if theres no second or third, but there's a fourth
		else if(attack3 != null)
		{
			attackSlotByOption[1] = BattleEnum.AttackSlot.Slot3;
			attackSchemeByOption[1] = attack3.GetTargetScheme();
			attackJuiceCostByOption[1] = attack3.GetJuiceCost();
			attackTitlesByOption[1] = attack3.GetTitle();
			attackDescByOption[1] = attack3.GetDescription();
			attackIcons.Add(attack3.GetMaterial());
			numberOfAttackOptions++;
		}
		
		//choose the attack ring ui to be this one, update attack options
		gui.SetupAttackRing(numberOfAttackOptions, attackIcons, BattleEnum.Menu.Attack, attackTitlesByOption, attackDescByOption, attackJuiceCostByOption);
	}
	
	//seems to have to be done late
	public void SetupItems()
	{
		//store attack icons
		List<Material> iconList = new List<Material>();
		// count becomes the number of item options on the ring, and it equals consumables.Count
		// once the loop has run.
		int count = 0;
		
		foreach(Consumable c in consumables)
		{
			//setup the attack
			c.linkedAttack.Setup(actor, this, sprite.gameObject);
			// These arrays hold five entries, so more than five consumables would overflow them;
			// count keeps them in step with the icon list.
			consumableTargets[count] = c.linkedAttack.GetTargetScheme();
			consumableTitles[count] = c.linkedAttack.attackTitle;
			consumableDescriptions[count] = c.linkedAttack.attackDescription;
			iconList.Add(c.iconMaterial);
			count++;
		}
		
		//link the items to be the current attack ring ui
		gui.SetupItemRing(count, iconList, consumableTitles, consumableDescriptions);
	}

	//======================
	//*Mechanics
	//======================
	
	//update
	private void Update ()
	{
		//update the sprites
		if(state != State.Victory)
		{
			// A dead ally loops "dead" every frame, while a living ally only restarts "idle" once
			// its current animation has finished.
			if(!sprite.IsPlaying() && !AmIDead())
			{
				sprite.Play("idle");
			}
			else if(AmIDead())
			{
				sprite.Play("dead");
			}
		}
		else
		{
			sprite.Play("victory");
		}
		
		//state control
		switch(state)
		{
			case State.BeginActive:
				BeginActive();
			break;
			
			case State.Active:
				Active();
			break;
			
			case State.Waiting:
				Waiting();
			break;
			
			case State.Preemptive:
				Preemptive();
			break;
			
			case State.Interrupt:
				Interrupt();
			break;
		}
	}
	
	//----State Complex----
	
	//actor uses stored preemptive
	private void Preemptive ()
	{
		// The state drops to Waiting before the attack starts, so this preemptive fires once; the
		// next step comes from a later EndTurn call, which steps to State.Preemptive again.
		state = State.Waiting;
		
		//for each preemptive, set it up and give it the context of this attack
		if(currentPreemptive < preemptiveAttacks.Length)
		{
			switch(preemptiveAttacks[currentPreemptive].targetType)
			{
			case BattleEnum.TargetScheme.Ally:
				//make an array of the target and their sprite
				Stats target = actor.GetAllyByNumber(0).GetComponent<Stats>();
				
				//start the attack
				preemptiveAttacks[currentPreemptive].StartAttack(target, target.gameObject, target.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.Self:
				// Self-targeted preemptives always pass a modifier of 1 and ignore
				// currentAttackPercentModifier.
				preemptiveAttacks[currentPreemptive].StartAttack(this, this.gameObject, ReturnSprite(), atk, 1f);
				break;
			
			case BattleEnum.TargetScheme.Enemy:
				Stats victim = actor.GetEnemyByNumber(0).GetComponent<Stats>();
				
				preemptiveAttacks[currentPreemptive].StartAttack(victim, victim.gameObject, victim.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.AllEnemies:		
				//make an array of the targets and they're sprites
				Stats[] enemies = actor.manager.ReturnAllActiveEnemyStats();
				SpriteAnimationManager[] enemySprites = new SpriteAnimationManager[enemies.Length];
				
				for(int i = 0; i < enemies.Length; i++)
				{
					enemySprites[i] = enemies[i].ReturnSprite();
				}
				
				preemptiveAttacks[currentPreemptive].StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.AllAllies:
				//make an array of the targets and they're sprites
				Stats[] allies = actor.manager.ReturnAllActiveAllyStats();
				SpriteAnimationManager[] allySprites = new SpriteAnimationManager[allies.Length];
				
				for(int i = 0; i < allies.Length; i++)
				{
					allySprites[i] = allies[i].ReturnSprite();
				}
				
				preemptiveAttacks[currentPreemptive].StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
				break;
			
			default:
				break;
			}
			// The index moves on even when the target scheme matches no case; no attack starts
			// then, so nothing calls EndTurn (every TargetScheme has a case above).
			currentPreemptive++;
		}
		else
		{
			EndTurn();
		}
	}
	
	//actor stops so that interrupt attack can be done
	private void Interrupt ()
	{
		// Like Preemptive, this runs once per StartInterruptAttack call; the interrupt attack and
		// target must be set before the state is changed.
		state = State.Waiting;
		switch(currentInterruptAttack.targetType)
		{
			case BattleEnum.TargetScheme.Ally:
				currentInterruptAttack.StartAttack(currentInterruptTarget, currentInterruptTarget.gameObject, currentInterruptTarget.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.Self:
				currentInterruptAttack.StartAttack(this, gameObject, ReturnSprite(), atk, 1f);
				break;
			
			case BattleEnum.TargetScheme.Enemy:
				currentInterruptAttack.StartAttack(currentInterruptTarget, currentInterruptTarget.gameObject, currentInterruptTarget.ReturnSprite(), atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.AllEnemies:
				//make an array of the targets and they're sprites
				Stats[] enemies = actor.manager.ReturnAllActiveEnemyStats();
				SpriteAnimationManager[] enemySprites = new SpriteAnimationManager[enemies.Length];
				
				for(int i = 0; i < enemies.Length; i++)
				{
					enemySprites[i] = enemies[i].ReturnSprite();
				}
				
				currentInterruptAttack.StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
				break;
			
			case BattleEnum.TargetScheme.AllAllies:
				//make an array of the targets and they're sprites
				Stats[] allies = actor.manager.ReturnAllActiveAllyStats();
				SpriteAnimationManager[] allySprites = new SpriteAnimationManager[allies.Length];
				
				for(int i = 0; i < allies.Length; i++)
				{
					allySprites[i] = allies[i].ReturnSprite();
				}
				
				currentInterruptAttack.StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
				break;
			
			default:
				break;
		}
	}
	
	//======================
	//*Phase Complex
	//======================
	//starts actor cycle
	public void StartTurn()
	{
		// Moving to z = -5 draws the active ally in front of the others; EndTurn puts it back to 0
		// only after the last preemptive.
		transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		state = State.BeginActive;
	}
	
	//ends actor cycle
	public void EndTurn()
	{
		ReloadConditionGUI();
		
		//reset position
		transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		
		//reset if no preemptives remain
		if(currentPreemptive >= preemptiveAttacks.Length)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			state = State.Waiting;
			
			ReloadConditionGUI();
			
			//check if a full impulse meter earns an extra turn
			if(impulse >= impulseMax)
			{
				//set impulse
				impulse -= impulseMax;
				
				//instantiate impulse effect
				if(impulsePFX != null)
				{
					Instantiate(impulsePFX, transform.position, Quaternion.identity);
				}
				
				//end turn with extra turn
				actor.EndTurn(true);
			}
			else
			{
				//end turn
				actor.EndTurn(false);
			}
		}
		//go to next preemptive
		else
		{
			state = State.Preemptive;
		}
	}
	
	//called for by Actor.StartPreemptive, one actor at a time in list order
	public void StartPreemptive()
	{	
		//start only if there are preemptives waiting
		if(preemptiveAttacks.Length > 0)
		{
			//set them up
			foreach( AllyAttack attack in preemptiveAttacks)
			{
				attack.Setup(actor, this, sprite.gameObject);
			}
			
			//start them
			state = Ally.State.Preemptive;
		}
		//skip if not
		else
		{
			// With no preemptives, currentPreemptive (0) is already at or past the length (0), so
			// EndTurn finishes straight away.
			EndTurn();
		}
	}
	
	//calls interrupt attack
	public void StartInterruptAttack()
	{
		state = State.Interrupt;
	}

	//ally sub-phases
	private void BeginActive()
	{
		//advance turn count
		myTurnCount++;
		
		//wait for other numbers to print, THEN activate turn
		float delayTime = TickConditions();
		
		//setup attacks
		SetupAttacks();
		SetupItems();
		
		//wait
		state = State.Waiting;
		
		//if dead, end turn
		if(AmIDead())
		{
			EndTurn();
		}
		//if not dead, activate turn
		else
		{
			Invoke("DelayedActivate", delayTime);
		}
	}
	
	//called from BeginActive in order to delay drawing of gui icons for delay time
	private void DelayedActivate()
	{
		ReloadConditionGUI();
		
		//make control screen appear
		if(!AmIDead())
		{
			//choose the ring to show
			gui.SetCurrentAlly(this, transform.position);
			gui.SetActiveRing(BattleEnum.Menu.Main, 0);
			
			//start state control
			state = State.Active;
		}
		else
		{
			EndTurn();
		}	
	}
	
	//wait for ally input
	private void Active()
	{	
		//input taken as a hold down all buttons
		if(Input.GetAxisRaw("Vertical") == 1 || Input.GetAxisRaw("Horizontal") == -1)
		{
			// The first press moves the selection at once; a held direction then repeats every
			// 0.15 s, after an opening pause of three times that.
			if(!holdingButton)
			{
				gui.SelectPrevious();
				StartButtonHold();
			}
			else if(holdingButton && timeUntilNextMenuSelectionWhileHoldingButton <= 0)
			{
				gui.SelectPrevious();
				timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
			}
			else if(holdingButton)
			{
				timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
			}
		}
		else if(Input.GetAxisRaw("Vertical") == -1 || Input.GetAxisRaw("Horizontal") == 1)
		{
			if(!holdingButton)
			{
				gui.SelectNext();
				StartButtonHold();
			}
			else if(holdingButton && timeUntilNextMenuSelectionWhileHoldingButton <= 0)
			{
				gui.SelectNext();
				timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
			}
			else if(holdingButton)
			{
				timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
			}
		}
		else if(Input.GetButtonDown("Select"))
		{
			ResetButtonHold();
			gui.Confirm();
		}
		else if(Input.GetButtonDown("Cancel"))
		{
			ResetButtonHold();
			gui.Cancel();
		}
		else
		{
			// Releasing every input clears the hold, so the next press is treated as a fresh
			// press.
			ResetButtonHold();
		}
	}
	
	//wait for turn to end
	private void Waiting()
	{
	}
	
	//hold-down functions to turn on/off availability of hold-down actions
	private void ResetButtonHold()
	{
		holdingButton = false;
		timeUntilNextMenuSelectionWhileHoldingButton = 0;
	}
	
	private void StartButtonHold()
	{
		holdingButton = true;
		//add a brief pause when starting to press
		timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton *3;
	}

	//called when the ally has chosen an attack
	public void ExecuteAction(BattleEnum.TargetScheme scheme, int actionNo, int specificNo, int targetNo)
	{
		//"run away" and skip turn with 100% change, can chance once certain number is reached
		if(isMainCharacter)
		{
			// Impulse rises by total speed on each action; a speed of 10 with no bonus reaches 100
			// after ten actions.
			impulse += totalSpeed;
		}
		state = State.Waiting;
		
		switch(actionNo)
		{
		//---0 = Attack---
		case 0:
			//subtract juice cost
			jp -= attackJuiceCostByOption[specificNo];
			
			switch(scheme)
			{		
			case BattleEnum.TargetScheme.Ally:
				//make a single target array of the target
				Stats ally = actor.GetAllyByNumber(targetNo).GetComponent<Stats>();
				
				switch(attackSlotByOption[specificNo])
				{
				case BattleEnum.AttackSlot.Slot0:
					attack0.StartAttack(ally, ally.gameObject, ally.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot1:
					attack1.StartAttack(ally, ally.gameObject, ally.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot2:
					attack2.StartAttack(ally, ally.gameObject, ally.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot3:
					attack3.StartAttack(ally, ally.gameObject, ally.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				}
			
				break;
			case BattleEnum.TargetScheme.Enemy:
				Stats victim = actor.GetEnemyByNumber(targetNo).GetComponent<Stats>();
				
				switch(attackSlotByOption[specificNo])
				{
				case BattleEnum.AttackSlot.Slot0:
					attack0.StartAttack(victim, victim.gameObject, victim.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot1:
					attack1.StartAttack(victim, victim.gameObject, victim.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot2:
					attack2.StartAttack(victim, victim.gameObject, victim.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot3:
					attack3.StartAttack(victim, victim.gameObject, victim.ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				}
				break;
			case BattleEnum.TargetScheme.AllAllies:
				//make an array of the targets and they're sprites
				Stats[] allies = actor.manager.ReturnAllActiveAllyStats();
				SpriteAnimationManager[] allySprites = new SpriteAnimationManager[allies.Length];
				
				for(int i = 0; i < allies.Length; i++)
				{
					allySprites[i] = allies[i].ReturnSprite();
				}
				
				switch(attackSlotByOption[specificNo])
				{
				case BattleEnum.AttackSlot.Slot0:
					attack0.StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot1:
					attack1.StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot2:
					attack2.StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot3:
					attack3.StartMultitargetAttack(allies, allySprites, atk, currentAttackPercentModifier);
					break;
				}
				break;
			case BattleEnum.TargetScheme.AllEnemies:
				//make an array of the targets and they're sprites
				Stats[] enemies = actor.manager.ReturnAllActiveEnemyStats();
				SpriteAnimationManager[] enemySprites = new SpriteAnimationManager[enemies.Length];
				
				for(int i = 0; i < enemies.Length; i++)
				{
					enemySprites[i] = enemies[i].ReturnSprite();
				}
				
				switch(attackSlotByOption[specificNo])
				{
				case BattleEnum.AttackSlot.Slot0:
					attack0.StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot1:
					attack1.StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot2:
					attack2.StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot3:
					attack3.StartMultitargetAttack(enemies, enemySprites, atk, currentAttackPercentModifier);
					break;
				}
				break;
			case BattleEnum.TargetScheme.Self:				
				switch(attackSlotByOption[specificNo])
				{
				case BattleEnum.AttackSlot.Slot0:
					attack0.StartAttack(this, this.gameObject, ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot1:
					attack1.StartAttack(this, this.gameObject, ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot2:
					attack2.StartAttack(this, this.gameObject, ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				case BattleEnum.AttackSlot.Slot3:
					attack3.StartAttack(this, this.gameObject, ReturnSprite(), atk, currentAttackPercentModifier);
					break;
				}
			break;
			}
			
			//refresh
			UpdateStatsGui();
			
			break;
		//---1 = Item---
		case 1:
			
			switch(scheme)
			{
			case BattleEnum.TargetScheme.Ally:
				Stats ally = actor.GetAllyByNumber(targetNo).GetComponent<Stats>();
				consumables[specificNo].UseItem(ally, ally.gameObject, ally.ReturnSprite());
				break;
			case BattleEnum.TargetScheme.Self:
				consumables[specificNo].UseItem(this, this.gameObject, ReturnSprite());
				break;
			case BattleEnum.TargetScheme.Enemy:
				Stats victim = actor.GetEnemyByNumber(targetNo).GetComponent<Stats>();
				consumables[specificNo].UseItem(victim, victim.gameObject, victim.ReturnSprite());
				break;
			case BattleEnum.TargetScheme.AllAllies:
				Stats[] allies = actor.manager.ReturnAllActiveAllyStats();
				SpriteAnimationManager[] allySprites = new SpriteAnimationManager[allies.Length];
				
				for(int i = 0; i < allySprites.Length; i++)
				{
					allySprites[i] = allies[i].ReturnSprite();
				}
				
				consumables[specificNo].UseMultitargetItem(allies, allySprites);
				break;
			case BattleEnum.TargetScheme.AllEnemies:
				Stats[] enemies = actor.manager.ReturnAllActiveEnemyStats();
				SpriteAnimationManager[] enemySprites = new SpriteAnimationManager[enemies.Length];
				
				for(int i = 0; i < enemySprites.Length; i++)
				{
					enemySprites[i] = enemies[i].ReturnSprite();
				}
				
				consumables[specificNo].UseMultitargetItem(enemies, enemySprites);
				break;
			}
			
			//remove
			consumables.RemoveAt(specificNo);
			consumableObjects.RemoveAt(specificNo);
			
			break;
		//---2 = Defend---
		case 2:
			break;
		}
	}

	//public interface
	public BattleEnum.TargetScheme ReturnAttackTargetSchemeByIntSelection(int newOption)
	{	
		// newOption is a packed menu option, not a weapon slot.
		return attackSchemeByOption[newOption];
	}
	
	public BattleEnum.TargetScheme ReturnItemTargetSchemeByIntSelection(int newOption)
	{
		return consumableTargets[newOption];
	}
	
	//returns the target position on screen
	public Vector3 ReturnTargetPosition()
	{
		return targetingCursorPosition.transform.position;
	}
	
	public int GetJuiceCostByOption(int optionNo)
	{
		return attackJuiceCostByOption[optionNo];
	}
	
	//finds gui for player's stats and updates it
	public override void UpdateStatsGui ()
	{
		if(isMainCharacter)
		{
			// Only the main character has a linked stats GUI; other allies leave statsGui unset.
			statsGui.UpdateStatsText(hp, maxHp, jp, maxJp, sp, coins, impulse);
		}
	}
	
	//on victory, check your hp and juice values
	public void YouWon()
	{
		state = State.Victory;
		// Stats are sent on victory so that hp, juice, coins, impulse and the items left carry
		// back into the player data.
		SendPlayerStats();
	}
	
	public override void ExplodeBody()
	{
		actor.ShowBattleText("You are dead.");
	}
	
	//communicate all temporary (non-equip) stats to the player instance
	public void SendPlayerStats()
	{
		// An object with this tag must exist in the scene, or player will be null.
		GameObject player = GameObject.FindGameObjectWithTag("Player_Instance_Data");
		PlayerInstanceData playerInstanceData = player.GetComponent<PlayerInstanceData>();
		playerInstanceData.RecievePlayerStats(hp, maxHp, jp, maxJp, coins, impulse, atk, def, consumableObjects);
	}
	
	//the highest "phase" the player can go before running away is 100
	public void MaxOutImpulse()
	{
		// Setting impulse one below the max means the next action by the main character, which
		// adds its speed, reaches the threshold.
		impulse = impulseMax -1;
	}
	
	public bool IsMainCharacter()
	{
		return isMainCharacter;
	}
	
	//Misc State Stuff
	public override void HitMiscVariable (BattleEnum.AttackMiscVariable miscVariable, int amount)
	{
		switch(miscVariable)
		{
		//======================
		//0 = Get coins
		//======================
		case BattleEnum.AttackMiscVariable.Coins:
			coins += amount;
			break;
		}
		
		//refresh
		UpdateStatsGui();
	}
	
	//states
	public enum State{ BeginActive, Active, Waiting, Victory, Preemptive, Interrupt };

}

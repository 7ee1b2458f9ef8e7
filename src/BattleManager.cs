/*
 * Runs a turn-based battle. Start spawns the allies, EncounterSetup spawns the enemies, and then
 * Update steps a state machine from Preemptive through StartOfRound to MidRound, starting one
 * actor's turn at a time. Actors report back through ActorFinished, NewInterrupt,
 * NewDeathInterrupt and ActorDied. The battle waits until turnComplete is set and a short
 * countdown has run out before it takes the next step. RefreshCurrentBattleInformation rebuilds
 * the slot arrays that the GUI rings and the number lookups read, and a win or loss sets the state
 * to Inactive and schedules the ending with Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleManager : BattleEnum {

	public GameObject allyObject;
	public List<Transform> allyPositions = new List<Transform>();
	public List<Transform> enemyPositions = new List<Transform>();
    public GameObject winnerFireworks;
    public GameObject backgroundSpriteObject;

    public GuiPlayerStats statsGui;
    public GuiBattleText battleTextGui;

    public GuiRingManager guiRing;
    public TargetRing enemyTargetRing;
    public TargetRing allyTargetRing;
	
	/// <summary>
	/// Update advances the battle only while this is true and nextTurnCountdown has run down; it is
	/// cleared when an actor's turn starts and set again by DelayTurnComplete.
	/// </summary>
	bool turnComplete = true;
	float nextTurnCountdown = 0f;
	/// <summary>
	/// Index into actors of the next one to act, shared by the preemptive pass and the rounds, and
	/// reset to 0 whenever a pass wraps.
	/// </summary>
	int whoIsNext = 0;

	/// <summary>
	/// Interrupt queues, served newest first with death interrupts ahead of attack interrupts, and
	/// only while the state is MidRound.
	/// </summary>
	List<Actor> attackInterrupts = new List<Actor>();
	List<Actor> deathAttackInterrupts = new List<Actor>();

	List<Actor> actors = new List<Actor>();
	List<Enemy> enemies = new List<Enemy>();
	List<Ally> allies = new List<Ally>();

	Actor currentActor;

	/// <summary>
	/// Slots for the ring GUI and the number lookups hold up to 3 allies and 8 enemies, so the
	/// lists must stay within those sizes.
	/// </summary>
	Ally[] currentAllyArray = new Ally[3];
	Enemy[] currentEnemyArray = new Enemy[8];

	Vector3[] currentAllyCursorPositions = new Vector3[3];
	Vector3[] currentEnemyCursorPositions = new Vector3[8];

	int allyCount = 0;
	int enemyCount = 0;

	Ally mainCharacter;

	[HideInInspector]
	public int maxEnemiesEverOnField = 4;
	
	bool heroGetsExtraTurn = false;
	int actorsCheckedIn = 0;
	
	public enum State{Inactive, Preemptive, StartOfRound, MidRound}
	State state = State.Inactive;

	bool realGame = false;
	RegionBattleData regionData;

	void Start () {
        GenerateAllies();
        

        regionData = GameObject.FindGameObjectWithTag("Region_Battle_Data").GetComponent<RegionBattleData>();
        regionData.RecieveTestBattleManager(this);
    }

	void Update () {
	    if( turnComplete && nextTurnCountdown <= 0f) {

            // Inactive has no case here, so once a battle is won or lost no further turns start.
            switch (state) {
                case State.Preemptive: ActivateNextPreemptive(); break;
                case State.StartOfRound: StartNewRound(); break;
                case State.MidRound: ActivateNextActor(); break;
            }
        } else {
            //waiting for turn to be complete
            nextTurnCountdown -= Time.deltaTime;
        }		
	}
	/// <summary>
	/// Live enemies are packed from slot 0 and counted, while a dead one writes a null slot at the
	/// current count. Zero live enemies calls WinBattle, even during setup. Allies are counted by
	/// non-null entries, and the GUI is updated last.
	/// </summary>
	void RefreshCurrentBattleInformation() {
		int ourNumber = 0;
		foreach( Enemy actor in enemies) {
			if(!actor.AmIDead()) {
                currentEnemyArray[ourNumber] = actor;
				currentEnemyCursorPositions[ourNumber] = actor.ReturnTargetPosition();
				ourNumber++;

			} else {
                currentEnemyArray[ourNumber] = null;
                // Empty slots get a cursor 1000 units forward, away from the live positions.
                currentEnemyCursorPositions[ourNumber] = Vector3.forward * 1000;
            }
		}
        enemyCount = ourNumber;
        if (enemyCount == 0) {
            WinBattle();
        }
		ourNumber = 0;
		foreach( Ally actor in allies) {
			if(actor != null) {
                currentAllyArray[ourNumber] = actor;
                currentAllyCursorPositions[ourNumber] = actor.ReturnTargetPosition();
				ourNumber++;
			} else {
                currentAllyArray[ourNumber] = null;
                currentAllyCursorPositions[ourNumber] = Vector3.forward * 1000;
            }
		}
        allyCount = ourNumber;
		ourNumber = 0;
		SendGUIInformation();
    }

	void SendGUIInformation() {
		guiRing.SetEnemyCount(enemyCount);
		guiRing.SetAllyCount(allyCount);

		enemyTargetRing.SetCursorPositions(currentEnemyCursorPositions);
		allyTargetRing.SetCursorPositions(currentAllyCursorPositions);

	}

    /// <summary>
    /// Enemy i is placed and parented at enemyPositions[i], and a null entry leaves that position
    /// empty, so the list must not be longer than enemyPositions. Spawns are appended to actors
    /// after the allies, which sets the turn order.
    /// </summary>
    void GenerateEnemies(List<GameObject> newEnemies) {
        for (int i = 0; i < newEnemies.Count; ++i) {
            if (newEnemies[i] != null) {
                GameObject newActor = Instantiate(newEnemies[i], enemyPositions[i].position, Quaternion.identity) as GameObject;
                newActor.transform.parent = enemyPositions[i];

                Actor newActorParent = newActor.GetComponent<Actor>();
                actors.Add(newActorParent);

                Enemy newEnemy = newActorParent.ReturnControlledEnemy();
                enemies.Add(newEnemy);
            }//end null check
        }
    }

    void GenerateAllies() {

        // This local count hides the field, so the loop spawns exactly one ally, at
        // allyPositions[0].
        int allyCount = 1;
        
        for (int i = 0; i < allyCount; ++i) {
            GameObject newActor = Instantiate(allyObject, allyPositions[i].position, Quaternion.identity) as GameObject;
            newActor.transform.parent = allyPositions[i];
            
            Actor newActorParent = newActor.GetComponent<Actor>();
            actors.Add(newActorParent);
            
            Ally newAlly = newActorParent.ReturnControlledAlly();
            allies.Add(newAlly);
            // The main character gets the stats GUI and is handed to the Player_Instance_Data
            // object; WinBattle later reads mainCharacter.
            if( newAlly.IsMainCharacter()) {
                newAlly.LinkToPlayerStatsGui(statsGui);
                mainCharacter = newAlly;

                GameObject dataObject = GameObject.FindGameObjectWithTag("Player_Instance_Data");
                dataObject.GetComponent<PlayerInstanceData>().RecieveMainCharacter(mainCharacter);
            }
        }
    }

	void SetupActorLinks() {
		foreach (Actor actor in actors) {
			actor.ReceiveLinks(this, guiRing);
		}
	}

	void WinBattle() {
		state = State.Inactive;
		// heroGetsExtraTurn holds the bonus flag from the last accepted ActorFinished call.
		if( heroGetsExtraTurn) {
			mainCharacter.MaxOutImpulse();

        }
        
		Invoke("PlayVictory", 2f);
	}
    
  

	void LoseBattle() {
		state = State.Inactive;
		Invoke("PlayDefeat", 2f);
    
	}
  
    void PlayVictory() {

        foreach (Ally ally in allies) {
            ally.YouWon();
        }

        Instantiate(winnerFireworks, Vector3.back * 10f, Quaternion.identity);

        // realGame is set only by SetToRealGameMode; otherwise the scene reloads for another test
        // battle.
        if (realGame) {
            Invoke("EndBattle", 4f);
        }else{
            Invoke("ReloadBattle", 4f);
        }
        
    }

    void PlayDefeat() {
        Application.LoadLevel("You Lose");
    }

    void EndBattle() {

        regionData.EndGameBattle();
        Destroy(transform.parent.gameObject);
    }




    void ReloadBattle() {
		Application.LoadLevel(Application.loadedLevel);
	}

    /// <summary>
    /// Tells the game that it's a real play session opposed to the tester.
    /// </summary>
    public void SetToRealGameMode() {
        realGame = true;
    }

	/// <summary>
	/// Sets the backdrop, spawns the given monsters, then finalizes, which also starts the battle.
	/// </summary>
	public void EncounterSetup(List<GameObject> newMonsters, Material newBackground) {
        backgroundSpriteObject.renderer.material = newBackground;

        GenerateEnemies(newMonsters);
        FinalizeSetup();
    }

    /// <summary>
    /// Finalizes the setup: sends GUI information, links relevant scripts together, and begins the battle sequence.
    /// </summary>
    public void FinalizeSetup() {
        // Refreshing first fills the slot arrays and rings before actors are linked; StartBattle
        // then sets Preemptive, so turns begin on the next Update.
        RefreshCurrentBattleInformation();
        SetupActorLinks();
        StartBattle();
    }


    public void ShowBattleText(string newBattleText="") {
        battleTextGui.SetNewAttackText(newBattleText);

    }
	#region Enemy Count
	public int HowManyEnemiesAreAlive() {
		int count = 0;
		foreach( Enemy actor in enemies) {
			if(!actor.AmIDead()) {
				count++;
			}
		}
		return count;
	}

	#endregion

	#region Activation


	public void ActorDied(Actor deadguy) {
		if(deadguy.type == ActorType.Ally) {
			LoseBattle();
		}
		// The refresh still runs after LoseBattle, rebuilding the slots and the GUI counts.
		RefreshCurrentBattleInformation();
	}
    public void NewDeathInterrupt( Actor deadguy) {
        deathAttackInterrupts.Add(deadguy);
    }
	public void NewInterrupt( Actor newinterruptor ) {
		attackInterrupts.Add(newinterruptor);
	}

	/// <summary>
	/// Reports from any actor other than currentActor are ignored. For the current actor it
	/// schedules the next step after 0.2 seconds and records whether a bonus turn was earned, which
	/// ActivateNextActor and WinBattle read.
	/// </summary>
	public void ActorFinished( Actor finishedguy, bool thisActorGetsBonusTurn = false) {
		if( finishedguy == currentActor) {
			DelayTurnComplete();
			if( thisActorGetsBonusTurn ) {
				heroGetsExtraTurn = true;
			} else {
				heroGetsExtraTurn = false;
			}
		}
	}
	public void DelayTurnComplete() {
		nextTurnCountdown = 0.2f;
		turnComplete = true;
	}
	/// <summary>
	/// Once every spawned actor has checked in, StartBattle runs 0.3 seconds later; calls past that
	/// count do not trigger it again.
	/// </summary>
	public void ActorCheckIn() {
		actorsCheckedIn++;
		if( actorsCheckedIn == actors.Count ) {
			Invoke("StartBattle", 0.3f);
		}
	}

	public void StartBattle() {
		state = State.Preemptive;
	}

	#endregion

	#region Actor Control Stuff
	
	
	//ask for an ally by number
	public Ally ReturnAllyByNumber( int number) {
        return currentAllyArray[number];
	}
	//ask for an enemy by number
	public Enemy ReturnEnemyByNumber(int number) {
        return currentEnemyArray[number];
	}
	/// <summary>
	/// Two passes: count the living, then fill an array of that size in list order. An empty list
	/// gives an empty array.
	/// </summary>
	public Ally[] ReturnAllActiveAllyStats() {
		int count = 0;
        foreach (Ally ally in allies) {
            if (!ally.AmIDead())
                count++;
        }
        Ally[] activeAllies = new Ally[count];
        count = 0;
        foreach (Ally ally in allies) {
            if (!ally.AmIDead()) {
                activeAllies[count] = ally;
                count++;
            }
        }
        return activeAllies;
	}
	public Enemy[] ReturnAllActiveEnemyStats() {
		int count = 0;
		foreach( Enemy enemy in enemies ) {
			if(!enemy.AmIDead())
				count++;
		}
		Enemy[] activeEnemies = new Enemy[ count ];
		count = 0;
		foreach( Enemy enemy in enemies) {
			if(!enemy.AmIDead()) {
				activeEnemies[count] = enemy;
				count++;
			}
		}
		return activeEnemies;
	}




	//activate the next actor in the line with something to do to take their turn
	void ActivateNextActor () {
		//current actor will finish his turn once he has nothing more to do, so we can go to next guy
		Actor nextOne = null;
		// With no interrupts queued, the actor at whoIsNext starts its turn. A dead or null actor
		// is skipped and turnComplete stays true, so the next Update moves on. After the last
		// actor the index wraps to 0 and the state goes to StartOfRound.
		if( deathAttackInterrupts.Count <= 0 && attackInterrupts.Count <= 0) {
		    //if hero got extra turn this round, subtract a number from who is next, since he's already had his turn
			if( heroGetsExtraTurn ) {
				// Stepping back re-runs the actor who just acted. If actor 1 started and the index
				// moved to 2, a bonus turns it back to 1, and actor 1 goes again.
				whoIsNext--;
			}
			if( actors[whoIsNext] != null && !actors[whoIsNext].AmIDead()) {
				turnComplete = false;
				nextOne = actors[whoIsNext];
			}
			if(nextOne != null) {
			    currentActor = nextOne;
				nextOne.StartTurn();
			}
			whoIsNext++;
			if(whoIsNext >= actors.Count) {
				whoIsNext = 0;
				state = State.StartOfRound;
			}
		} else {
            //interrupt we need to stop or delay what we are currently doing
            turnComplete = false;
            if (deathAttackInterrupts.Count > 0) {
                // The newest entry is started and removed.
                currentActor = deathAttackInterrupts[deathAttackInterrupts.Count - 1];
                deathAttackInterrupts[deathAttackInterrupts.Count - 1].StartDeathAttack();
                deathAttackInterrupts.RemoveAt(deathAttackInterrupts.Count - 1);
                if (deathAttackInterrupts.Count <= 0) {
                    deathAttackInterrupts.Clear();
                }
            } else if (attackInterrupts.Count > 0) {
                currentActor = attackInterrupts[attackInterrupts.Count - 1];
                attackInterrupts[attackInterrupts.Count - 1].StartInterruptAttack();
                attackInterrupts.RemoveAt(attackInterrupts.Count - 1);
                if (attackInterrupts.Count <= 0) {
                    attackInterrupts.Clear();
                }
            }
        }
	}
    //in the preemptive round, activate the preemptive ability of all actors that have one
	void ActivateNextPreemptive() {
		Actor nextOne = null;
		// Each living actor gets one preemptive call in actors order; then the state moves to
		// StartOfRound with the index back at 0.
		if( actors[whoIsNext] != null && !actors[whoIsNext].AmIDead()) {
		    turnComplete = false;
		    nextOne = actors[whoIsNext];
		}
		if(nextOne != null) {
            currentActor = nextOne;
			nextOne.StartPreemptive();
		}
		
		
		whoIsNext++;
		if(whoIsNext >= actors.Count) {
			state = State.StartOfRound;
			whoIsNext = 0;
		}
	}

	/// <summary>
	/// Pauses 0.2 seconds and then enters MidRound; the pause runs through the countdown because
	/// turnComplete is already true.
	/// </summary>
	void StartNewRound() {
		turnComplete = true;
		nextTurnCountdown = 0.2f;
		state = State.MidRound;
	}








	#endregion
}

using UnityEngine;

// This is to be attached to anything that is meant to be a battler: allies + enemies + nature spirits + summons
//
// The battle isn't very smart
//		- Things are only assigned a type, and should already know how to behave based on the values and type they're
//		  assigned.
//		-Never use the GetComponent type things until after setting the values; I would recommend 
//		 making the corresponding character run their startup code in a non-start function that gets called by the battle
//		 manager as soon as they're added to the array.
//e.g.
//	Battle System initiates in Start() of the battle scene -> Each Ally script's Start code resets it's HP to full. 

public class Actor : BattleEnum
{	
	/// <summary>
	/// Must be set before Awake, which picks the controller component from it.
	/// </summary>
	public ActorType type;				
	[HideInInspector]public BattleManager manager;
	
	//have non-battle scripts of our types attached, to avoid errors
	private Ally controlledAlly;
	private Enemy controlledEnemy;
	private Neutral controlledNeutral;
	

	/// <summary>
	/// Only the component matching type is fetched. The other two stay null, so the Return methods
	/// give null for the other types.
	/// </summary>
	void Awake ()
	{
		//gets the specific controller script based on our type
		switch(type)
		{
		case ActorType.Ally:
			controlledAlly = GetComponent<Ally>();
			break;
		case ActorType.Enemy:
			controlledEnemy = GetComponent<Enemy>();
			break;
		case ActorType.Neutral:
			controlledNeutral = GetComponent<Neutral>();
			break;
		}
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	//Receive variables from the way better BattleManager...
	public void ReceiveLinks(BattleManager newBM, GuiRingManager newGUI)
	{
		//...and pass to the appropriate controller - these things are Game or Level variables, after all!
		switch(type)
		{
		// manager is set before BattleSetup so the controller can already call back into it, e.g.
		// through BattleSetupResponse.
		case ActorType.Ally:
			manager = newBM;
			controlledAlly.BattleSetup(this);
			// Only allies are linked to the ring GUI.
			controlledAlly.LinkToGui(newGUI);
			break;
		case ActorType.Enemy:
			manager = newBM;
			controlledEnemy.BattleSetup(this);
			break;
		case ActorType.Neutral:
			manager = newBM;
			controlledNeutral.BattleSetup(this);
			break;	
		}
	}
	
	//announce you're ready to play
	public void BattleSetupResponse()
	{
		//call for the manager to check how many actors there are.  When they're all in, battle starts.
		manager.ActorCheckIn();
	}
	
	//get this actor's type
	public ActorType GetActorType()
	{
		return type;
	}
	
	//get a hold of the Enemy variables for this specific battler
	public Enemy ReturnControlledEnemy()
	{
		return controlledEnemy;
	}
	
	//get a hold of the Ally variables for this specific battler
	public Ally ReturnControlledAlly()
	{
		return controlledAlly;
	}
	
	//Let the manager know I'm dead so it can remove me from the line of things to do next
	public void IDied()
	{
		// Like every manager call here, this needs ReceiveLinks to have run first, because manager
		// is null until then.
		manager.ActorDied(this);
	}

	public void ManageDeathAttackInterrupt()
	{
		manager.NewDeathInterrupt(this);
	}
	
	public void ManageAttackInterrupt()
	{
		manager.NewInterrupt(this);
	}
	
	public bool AmIDead()
	{
		// Neutral actors never count as dead.
		if(type == ActorType.Ally)
			return controlledAlly.AmIDead();
		else if(type == ActorType.Enemy)
			return controlledEnemy.AmIDead();
		else if(type == ActorType.Neutral)
			return false;
		else
			return false;
	}
	
	public Ally GetAllyByNumber( int option )
	{
		return manager.ReturnAllyByNumber( option );
	}
	
	public Enemy GetEnemyByNumber( int option )
	{
		return manager.ReturnEnemyByNumber( option );
	}
	
	public int HowManyEnemiesAreAlive()
	{
		return manager.HowManyEnemiesAreAlive();
	}
	
	public void ShowBattleText( string newBattleText )
	{
		manager.ShowBattleText( newBattleText );
	}
	
	public void StartTurn()
	{
		switch(type)
		{
		case ActorType.Ally:
			controlledAlly.StartTurn();
			break;
		case ActorType.Enemy:
			controlledEnemy.StartTurn();
			break;
		case ActorType.Neutral:
			controlledNeutral.StartTurn();
			break;
		}
	}
	
	/// <summary>
	/// Neutral actors get no preemptive, death or interrupt attack. StartDeathAttack reaches only
	/// enemies and StartInterruptAttack only allies.
	/// </summary>
	public void StartPreemptive()
	{
		switch(type)
		{
		case ActorType.Ally:
			controlledAlly.StartPreemptive();
			break;
		case ActorType.Enemy:
			controlledEnemy.StartPreemptive();
			break;
		}
	}
	
	public void StartDeathAttack()
	{
		switch(type)
		{
		case ActorType.Ally:
			break;
		case ActorType.Enemy:
			controlledEnemy.StartDeathAttack();
			break;
		}
	}
	
	public void StartInterruptAttack()
	{
		switch(type)
		{
		case ActorType.Ally:
			controlledAlly.StartInterruptAttack();
			break;
		case ActorType.Enemy:
			break;
		}
	}
	
	public void EndTurn(bool allyBonusAttack = false)
	{
		// allyBonusAttack is passed through to the manager unchanged.
		manager.ActorFinished(this, allyBonusAttack);
	}
}

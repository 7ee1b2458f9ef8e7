/*
 * Base for every attack: holds the inspector settings such as slot, target scheme, cost, text and
 * hit parameters, and the state a running attack shares with its subclasses. Awake picks the
 * single-target or multi-target animation component from the target scheme, so exactly one of the
 * two animation fields is filled. The start, hit-result and secondary hooks do nothing here, and
 * when the animation ends the owner's turn ends.
 */
using UnityEngine;

public class Attack : BattleEnum 
{
	public AttackSlot slot;
	public TargetScheme targetType;

	public Material attackMaterial;
	
	public string	battleText;
	public int		juiceCost;
	
	public AttackParams hitParameters;
	
	[HideInInspector]
	public AttackAnimation			atkAnimation;
	[HideInInspector]
	public AttackMultitargetAnimation	multiAtkAnimation;
	[HideInInspector]
	public Actor owner;
	[HideInInspector]
	public Stats			currentTargetStats;
	[HideInInspector]
	public Stats[]			currentMultitargetStats;
	/// <summary>
	/// Params chosen for the current hit; subclasses rebuild them at each attack start.
	/// </summary>
	[HideInInspector]
	public AttackParams	currentHitParams;
	
	public bool sweetSpotEnabled = true; // All attacks are able to be sweetspotted by default
	
	void Awake()
	{
		// Any scheme other than Ally, Enemy or Self takes the multi-target component, so the
		// unused animation field stays null.
		if (targetType == TargetScheme.Ally || targetType == TargetScheme.Enemy || targetType == TargetScheme.Self)
		{
			atkAnimation = GetComponent<AttackAnimation>();
		}
		else
		{
			multiAtkAnimation = GetComponent<AttackMultitargetAnimation>();
		}
	}
	
	public virtual void SecondaryEffect(Stats targetStats, int bonusAttackDamage = 0, bool finisher = false, bool sweetSpot = false)
	{
	}
	
	public virtual void MultiSecondaryEffect(Stats[] targetStats, int bonusAttackDamage = 0, bool finisher = false, bool sweetSpot = false)
	{
	}
	
	public TargetScheme GetTargetScheme()
	{
		return targetType;
	}
	
	public AttackSlot GetSlot()
	{
		return slot;
	}
	
    public Material GetMaterial()
    {
		return attackMaterial;
    }
	
	public void SetSlot(AttackSlot newSlot)
	{
		slot = newSlot;
	}
	
	public virtual void StartAttack(Stats newStats, GameObject SO, SpriteAnimationManager SOsprite, int bonusAttackDamage = 0, float newPercentMod = 1.0f)
	{
	}
	
	public virtual void StartMultitargetAttack(Stats[] newStats, SpriteAnimationManager[] SOsprites, int bonusAttackDamage = 0, float newPercentMod = 1.0f)
	{
	}
	
	public int GetJuiceCost()
	{
		return juiceCost;
	}
	
	public bool ReturnTargetDodging(Stats newStats)
	{
		// A target counts as dodging while its Dodge condition value is above zero.
		if (newStats.ReturnCondition(BattleEnum.Condition.Dodge) > 0)
		{
			return true;
		}
		
		return false;		
	}
	
	public bool[] ReturnMultiTargetDodging(Stats[] newStats, int targetCount)
	{
		// The result is sized by targetCount but reads newStats by index, so targetCount must not
		// exceed the number of stats given.
		bool[] retVal = new bool[targetCount];
		for (int i = 0; i < retVal.Length; i++)
		{
			if (newStats[i].ReturnCondition(BattleEnum.Condition.Dodge) > 0)
			{
				retVal[i] = true;
			}
			else
			{
				retVal[i] = false;
			}
		}
		
		return retVal;		
	}
	
	public virtual string GetDescription()
	{
		return string.Empty;
	}
	
	public virtual string GetTitle()
	{
		return string.Empty;
	}
	
	public virtual void HitResult(bool hitSS)
	{
	}
	
	public virtual void MultitargetHitResult(bool hitSS)
	{
	}
	
	/// <summary>
	/// Default end of animation: no secondary effect, just end the turn.
	/// </summary>
	public virtual void AnimationFinished()
	{
		ReportFinished();
	}
	
	public virtual void ReportFinished()
	{
		// Ends the owner's turn, passing false.
		owner.EndTurn(false);
	}
}

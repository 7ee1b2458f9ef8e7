/*
 * Holds one combatant's hit points, jump points, shield points and timed conditions, and turns
 * incoming hits, heals and shields into changes to them. TakeHit is the entry point for incoming
 * effects: it computes damage, applies it through ApplyDamage, adds conditions through
 * ApplyCondition and may raise interrupts through the listeners and the Actor. TickConditions is
 * called once per turn and schedules the per-condition tick methods by name with Invoke, returning
 * the total delay they span. Most changes to conditions are followed by ReloadConditionGUI
 * rebuilding the icon column, and death runs through Die so it happens once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Stats : BattleEnum {
	
	//general
	public int maxHp;		//set in inspector
	public int maxJp;		//set in inspector
	public int atk;
	public int def;
	public Transform conditionGuiGoesHere;
	public SpriteAnimationManager sprite;
    public GameObject floatyNumbers;
	public GameObject conditionIcon;
	public GameObject bodyExplodePFX;
	
	[HideInInspector] public int hp;
	[HideInInspector] public int jp;
	[HideInInspector] public int sp;
	[HideInInspector] public int myTurnCount;
	/// <summary>
	/// Each of the twelve conditions is seeded with 0 so the indexer lookups throughout the class
	/// never meet a missing key; a value above 0 means active, and for timed conditions it is the
	/// turns left. A condition added here also needs lines in ResetConditions, TickConditions and
	/// ReloadConditionGUI.
	/// </summary>
	[HideInInspector] public Dictionary<Condition, int> conditions = new Dictionary<Condition, int>(){
				{Condition.Poison, 0},
				{Condition.Bleed, 0},
				{Condition.Force, 0},
				{Condition.Dodge, 0},
				{Condition.Knockdown, 0},
				{Condition.Prepared, 0},
				{Condition.Shielding, 0},
				{Condition.Sleep, 0},
				{Condition.Weakness, 0},
				{Condition.Thorns, 0},
				{Condition.Toughness, 0},
				{Condition.Vulnerable, 0},
					};
                    
	/// <summary>
	/// Icons created by the last ReloadConditionGUI; they are destroyed and replaced on each
	/// reload.
	/// </summary>
	private List<GameObject> conditionGuiObjects = new List<GameObject>();
	[HideInInspector] public Actor actor;
	[HideInInspector] public bool isDead;
    [HideInInspector] public Renderer[] renderers;
    [HideInInspector] public ParticleSystem[] particleSystems;
    /// <summary>
    /// Vertical step between stacked condition icons, in world units.
    /// </summary>
    private float conditionIconSizeWithPadding = 10;
    /// <summary>
    /// Per-tick damage defaults; TakeHit overwrites them from the attacker's atk when it applies
    /// Poison or Bleed, so the latest such hit sets the rate for the whole remaining duration.
    /// </summary>
    private int poisonDamage = 1;
    private int bleedDamage = 1;
    /// <summary>
    /// Turns granted by ApplyCondition to timed conditions; reapplying refreshes up to this value
    /// rather than adding to it.
    /// </summary>
    private int conditionDuration = 3;
    /// <summary>
    /// Set by TickConditions each turn: 1.5 under Force, 0.66 under Weakness, otherwise 1; TakeHit
    /// passes it as the percent multiplier of the Thorns counter-hit.
    /// </summary>
    [HideInInspector] public float currentAttackPercentModifier = 1;
	
	[HideInInspector] public List<AllyInterruptListener> interruptListeners = new List<AllyInterruptListener>();	//instantiated interrupts in the form of prefabs with the script AllyInterruptListener attached
	/// <summary>
	/// Attack and target stored for the Actor when an interrupt fires; the target changes only for
	/// listeners with the Enemy scheme.
	/// </summary>
	[HideInInspector] public Attack currentInterruptAttack;
	[HideInInspector] public Stats currentInterruptTarget;
	
	
	//methods/functions
	public virtual void Awake () {
		// Caches the Actor on the same GameObject; BattleSetup can later replace it with another
		// owner.
		actor = GetComponent<Actor>();
	}
	
	/// <summary>
	/// Interrupts are set up before stats, and StatsSetup fills hp and jp before the first
	/// UpdateStatsGui and icon rebuild.
	/// </summary>
	public virtual void Start () {
		InterruptsSetup();
		StatsSetup();
		GraphicsSetup();
	}
	
	public virtual void InterruptsSetup () {
		
	}
	
	/// <summary>
	/// Starts at full hp and jp; sp and conditions keep their field values. Renderers and particle
	/// systems are cached here and again in GraphicsSetup; Die and ExplodeBody use those cached
	/// arrays, so children added later are not covered unless GraphicsSetup runs again.
	/// </summary>
	public virtual void StatsSetup () {
		hp = maxHp;
		jp = maxJp;
		UpdateStatsGui();
		ReloadConditionGUI();
		renderers = GetComponentsInChildren<Renderer>();
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
    
	public void GraphicsSetup () {
		renderers = GetComponentsInChildren<Renderer>();
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
    
	/// <summary>
	/// The attack is stored first so currentInterruptAttack already holds it when the Actor's
	/// ManageAttackInterrupt runs.
	/// </summary>
	public virtual void ManageNewInterrupt (Attack interruptAttack) {
		currentInterruptAttack = interruptAttack;
		actor.ManageAttackInterrupt();
	}
	
	/// <summary>
	/// Spawns a floating number 10 units along negative z from the sprite's position and hands it
	/// the value and color; floatyNumbers must carry a CombatText component.
	/// </summary>
	public void CreateCombatNumbers (int number, Color newColor) {
		GameObject floaties = Instantiate(floatyNumbers, sprite.transform.position+Vector3.back*10, Quaternion.identity) as GameObject;
		floaties.GetComponent<CombatText>().SetNumber(number, newColor);
	}
	
	/// <summary>
	/// The isDead guard makes repeated lethal hits run the death sequence only once. Conditions are
	/// cleared before the Actor is told, particle systems stop, and the body is hidden 1.2 seconds
	/// later through ExplodeBody.
	/// </summary>
	public virtual void Die () {
		if (!isDead) {
			isDead = true;
			ResetConditions();
			actor.IDied();
			sprite.Play("dead", 0);
            foreach( ParticleSystem p in particleSystems ){
                p.Stop();
            }
            // Invoke looks the method up by name, so renaming ExplodeBody breaks this call without
            // a compile error.
            Invoke("ExplodeBody", 1.2f);
		}
	}
    
    /// <summary>
    /// Spawns the optional effect, then hides every cached renderer; the GameObject itself stays
    /// active.
    /// </summary>
    public virtual void ExplodeBody(){
        if( bodyExplodePFX != null ){
            Instantiate(bodyExplodePFX, transform.position, Quaternion.identity);
        }
        foreach( Renderer rend in renderers ){
            rend.enabled = false;
        }
    }
	
	/// <summary>
	/// Schedules, rather than runs, one tick per active condition, spacing them by growing delays
	/// so their numbers and effects appear one after another. Example: with Shielding and Poison
	/// active, TickShielding runs at 0.2 s, TickPoison at 1.2 s, and 2.05 is returned; with nothing
	/// active 0.2 is returned. Knockdown and Prepared have no branch, so nothing in this class
	/// lowers them except ResetConditions.
	/// </summary>
	public float TickConditions () {
		float accumulatedDelay = .2f;
		// Back to the plain modifier unless Force or Weakness below is still active.
		currentAttackPercentModifier = 1;
		if( conditions[Condition.Shielding] > 0 ){
			Invoke ("TickShielding", accumulatedDelay);
			accumulatedDelay += 1;
		}
		if( conditions[Condition.Poison] > 0 ){
			Invoke ("TickPoison", accumulatedDelay);
			accumulatedDelay += .85f;
		}
        if( conditions[Condition.Bleed] > 0 ){
			Invoke ("TickBleed", accumulatedDelay);
			accumulatedDelay += .85f;
		}
		if( conditions[Condition.Force] > 0 ){
			Invoke ("TickForce", accumulatedDelay);
			accumulatedDelay += .1f;		//add .1s to the accumulated delay to prevent overlaying functions
			// If both were active, Weakness would win because it is checked later, though
			// ApplyCondition keeps them mutually exclusive.
			currentAttackPercentModifier = 1.5f;
		}
		if( conditions[Condition.Weakness] > 0 ){
			Invoke ("TickWeakness", accumulatedDelay);
			accumulatedDelay += .1f;
			currentAttackPercentModifier = .66f;
		}
		if( conditions[Condition.Dodge] > 0 ){
			Invoke ("TickDodge", accumulatedDelay);
			accumulatedDelay += .3f;
		}
		if( conditions[Condition.Sleep] > 0 ){
			Invoke ("TickSleep", accumulatedDelay);
			accumulatedDelay += .3f;
		}
		if( conditions[Condition.Thorns] > 0 ){
			Invoke ("TickThorns", accumulatedDelay);
			accumulatedDelay += .3f;
		}
		if( conditions[Condition.Toughness] > 0 ){
			Invoke ("TickToughness", accumulatedDelay);
			accumulatedDelay += .1f;
		}
		if( conditions[Condition.Vulnerable] > 0 ){
			Invoke ("TickVulnerable", accumulatedDelay);
			accumulatedDelay += .1f;
		}
		
		// The caller can wait this long so every scheduled tick has run before moving on.
		return accumulatedDelay;
	}
	
	
	/// <summary>
	/// Damage goes through ApplyDamage, so shield points absorb it first and a lethal tick calls
	/// Die.
	/// </summary>
	public void TickPoison () {
		CreateCombatNumbers(poisonDamage, Color.magenta);
		ApplyDamage(poisonDamage);
		conditions[Condition.Poison]--;
		ReloadConditionGUI();
	}
    
    public void TickBleed () {
        CreateCombatNumbers(bleedDamage, Color.red);
		ApplyDamage(bleedDamage);
		conditions[Condition.Bleed]--;
		ReloadConditionGUI();
	}
	
	/// <summary>
	/// Restores maxHp/20 shield points per turn using integer division, e.g. maxHp 65 gives 3, and
	/// below 20 maxHp it gives 0. Unlike the damage ticks it does not refresh the icons itself.
	/// </summary>
	public void TickShielding () {
		CreateCombatNumbers(Mathf.FloorToInt(maxHp/20), Color.green);
		ApplyShielding(Mathf.FloorToInt(maxHp/20));
		conditions[Condition.Shielding]--;
	}
	
	/// <summary>
	/// Force through Vulnerable only count down here; their effects are read elsewhere from the
	/// conditions values and currentAttackPercentModifier.
	/// </summary>
	public void TickForce () {
		conditions[Condition.Force]--;
	}
	
	public void TickWeakness () {
		conditions[Condition.Weakness]--;
	}
	
	public void TickDodge () {
		conditions[Condition.Dodge]--;
	}
	
	public void TickSleep () {
		conditions[Condition.Sleep]--;
	}
	
	public void TickThorns () {
		conditions[Condition.Thorns]--;
	}
	
	public void TickToughness () {
		conditions[Condition.Toughness]--;
	}
	
	public void TickVulnerable () {
		conditions[Condition.Vulnerable]--;
	}
	
	/// <summary>
	/// Zeroes all twelve conditions and rebuilds the icons; Die relies on this to leave no icons
	/// behind.
	/// </summary>
	public void ResetConditions () {
		conditions[Condition.Poison] = 0;
		conditions[Condition.Force] = 0;
		conditions[Condition.Weakness] = 0;
		conditions[Condition.Dodge] = 0;
		conditions[Condition.Knockdown] = 0;
		conditions[Condition.Shielding] = 0;
		conditions[Condition.Prepared] = 0;
		conditions[Condition.Sleep] = 0;
		conditions[Condition.Thorns] = 0;
        conditions[Condition.Bleed] = 0;
		conditions[Condition.Toughness] = 0;
		conditions[Condition.Vulnerable] = 0;
		ReloadConditionGUI();
	}
	
	/// <summary>
	/// Shield points absorb first. Example: sp 5, hp 20, damage 8 gives hp 17 and sp 0; with damage
	/// 3, sp drops to 2 and hp is untouched. When sp equals damage the else branch runs and hp is
	/// unchanged. hp is clamped to 0 and Die is called at that point.
	/// </summary>
	public void ApplyDamage (int damage) {		//this function takes from shielding and then hp
		if( sp > 0 ){
			if( sp > damage ){
				sp -= damage;
			} else {
				hp = hp + sp - damage;
				sp = 0;
				if( hp <= 0 ){
					hp = 0;
					Die();
				}
			}
		} else {
			hp -= damage;
			if( hp <= 0 ){
				hp = 0;
				Die();
			}
		}
		UpdateStatsGui();
	}
	
	/// <summary>
	/// Caps at maxHp; isDead is not changed here.
	/// </summary>
	public void ApplyHealing (int healing) {
		hp += healing;
		if( hp > maxHp ){
			hp = maxHp;
		}
		UpdateStatsGui();
	}
	
	/// <summary>
	/// Shield points are capped at 99 regardless of maxHp.
	/// </summary>
	public void ApplyShielding (int shielding) {
		sp += shielding;
		if( sp > 99 ){
			sp = 99;
		}
		UpdateStatsGui();
	}
	
	/// <summary>
	/// Timed conditions are raised to conditionDuration only if lower, so reapplying refreshes but
	/// never stacks: Poison at 1 becomes 3, at 3 stays 3. Force and Weakness cancel each other, as
	/// do Toughness and Vulnerable, so the newest wins. Dodge, Knockdown and Prepared are flags set
	/// to 1. Any other value, including Condition.None, matches no case and changes nothing. Icons
	/// are not refreshed here; TakeHit reloads them afterwards.
	/// </summary>
	public void ApplyCondition (Condition newCondition) {
		switch( newCondition ){
			case Condition.Poison:
				if( conditions[Condition.Poison] < conditionDuration ){
					conditions[Condition.Poison] = conditionDuration;
				}
				break;
            case Condition.Bleed:
				if( conditions[Condition.Bleed] < conditionDuration ){
					conditions[Condition.Bleed] = conditionDuration;
				}
				break;
			case Condition.Force:
				if( conditions[Condition.Force] < conditionDuration ){
					conditions[Condition.Force] = conditionDuration;
				}
				conditions[Condition.Weakness] = 0;
				break;
			case Condition.Weakness:
				if( conditions[Condition.Weakness] < conditionDuration ){
					conditions[Condition.Weakness] = conditionDuration;
				}
				conditions[Condition.Force] = 0;
				break;
			case Condition.Dodge:
				conditions[Condition.Dodge] = 1;
				break;
			case Condition.Knockdown:
				conditions[Condition.Knockdown] = 1;
				break;
			case Condition.Shielding:
				if( conditions[Condition.Shielding] < conditionDuration ){
					conditions[Condition.Shielding] = conditionDuration;
				}
				break;
			case Condition.Prepared:
				conditions[Condition.Prepared] = 1;
				break;
			case Condition.Sleep:
				if( conditions[Condition.Sleep] < conditionDuration ){
					conditions[Condition.Sleep] = conditionDuration;
				}
				break;
			case Condition.Thorns:
				if( conditions[Condition.Thorns] < conditionDuration ){
					conditions[Condition.Thorns] = conditionDuration;
				}
				break;
			case Condition.Toughness:
				if( conditions[Condition.Toughness] < conditionDuration ){
					conditions[Condition.Toughness] = conditionDuration;
				}
				conditions[Condition.Vulnerable] = 0;
				break;
			case Condition.Vulnerable:
				if( conditions[Condition.Vulnerable] < conditionDuration ){
					conditions[Condition.Vulnerable] = conditionDuration;
				}
				conditions[Condition.Toughness] = 0;
				break;
		}
	}

	/// <summary>
	/// Destroys the previous icons and rebuilds them in a fixed order, each one
	/// conditionIconSizeWithPadding further below conditionGuiGoesHere, so the stack has no gaps.
	/// Example: with Poison and Shielding active, Poison sits at the anchor and Shielding 10 units
	/// below. A dead combatant gets no icons.
	/// </summary>
	public void ReloadConditionGUI () {
		foreach( GameObject guiCon in conditionGuiObjects ){
			if( guiCon != null ){
				Destroy (guiCon);
			}
		}
		int spacing = 0;
		conditionGuiObjects.Clear();
		if( !AmIDead() ){
			if( conditions[Condition.Poison] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Poison, conditions[Condition.Poison]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
            if( conditions[Condition.Bleed] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Bleed, conditions[Condition.Bleed]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Force] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Force, conditions[Condition.Force]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Weakness] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Weakness, conditions[Condition.Weakness]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Dodge] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				// Dodge is shown with a count of 1, and Knockdown and Prepared with -1, instead of
				// their dictionary values.
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Dodge, 1);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Knockdown] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Knockdown, -1);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Shielding] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Shielding, conditions[Condition.Shielding]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Prepared] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Prepared, -1);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Sleep] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Sleep, conditions[Condition.Sleep]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Thorns] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Thorns, conditions[Condition.Thorns]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Toughness] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Toughness, conditions[Condition.Toughness]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
			if( conditions[Condition.Vulnerable] > 0 ){
				GameObject newConditionIcon = Instantiate(conditionIcon, conditionGuiGoesHere.position+Vector3.down*spacing*conditionIconSizeWithPadding, Quaternion.identity) as GameObject;
				newConditionIcon.GetComponent<GuiCondition>().SetUpCondition(Condition.Vulnerable, conditions[Condition.Vulnerable]);
				conditionGuiObjects.Add(newConditionIcon);
				spacing++;
			}
		}
		// Icons are parented after creation so they move with the combatant and are destroyed with
		// it.
		foreach( GameObject go in conditionGuiObjects ){
			if( go != null ){
				go.transform.parent = this.transform;
			}
		}
	}
	
	/// <summary>
	/// Empty here, so it has no effect unless a subclass overrides it; it runs after each hp, jp or
	/// sp change in this class.
	/// </summary>
	public virtual void UpdateStatsGui () {
		
	}
	
	/// <summary>
	/// Replaces the Actor cached in Awake and lets the new owner respond.
	/// </summary>
	public void BattleSetup (Actor ownerActor) {
		actor = ownerActor;
		actor.BattleSetupResponse();
	}
	
	/// <summary>
	/// Damage hits are ignored once dead or at 0 hp; the other types apply even then. Example:
	/// attackPower 10 with multiplier 1.5 gives 15; after def 4 it is 11; Vulnerable makes it 16,
	/// Toughness makes it 7, and anything at or below 1 becomes 1. Conditions are added only if the
	/// hit is not dodged. The icon column is rebuilt at the end for every type.
	/// </summary>
	public virtual void TakeHit (Stats attacker, AttackParams atkParams, Condition condition2 = Condition.None) {
		switch (atkParams.attackType) {
            case AttackType.Damage:
                if( !AmIDead() ){
                    if( hp > 0 ){
                        int attack = Mathf.FloorToInt(atkParams.attackPower*atkParams.percentMultiplier);
                        // The counter-hit is sent before the dodge check, so a dodged hit still
                        // triggers Thorns. It passes a null attacker, so the reflected hit cannot
                        // bounce back or raise interrupts on the other side.
                        if( conditions[Condition.Thorns] > 0 ){                              //THORNS
                            if( attacker != null ){
                                attacker.TakeHit (null, new AttackParams(atk*2, currentAttackPercentModifier, AttackType.Damage, Condition.None), Condition.None);
                            }
                        }
                        if( conditions[Condition.Dodge] <= 0 ){                         //DODGE, normal
                            attack -= def;                                 //def
                            if( conditions[Condition.Vulnerable] > 0 ){
                                attack = Mathf.FloorToInt(attack*1.5f);
                            } else if( conditions[Condition.Toughness] > 0 ){
                                attack = Mathf.FloorToInt(attack*.66f);
                            }
                            if( attack <= 1 ){                                   //minimum 1 damage
                                attack = 1;
                            }
                            
                            CreateCombatNumbers(attack, Color.white);
                            ApplyDamage(attack);
                            // Any damage that lands wakes the target by clearing Sleep.
                            if( conditions[Condition.Sleep] > 0 ){
                                conditions[Condition.Sleep] = 0;
                            }
                            if( atkParams.condition != Condition.None ){
                                ApplyCondition(atkParams.condition);
                            }
                            if( condition2 != Condition.None ){
                                ApplyCondition(condition2);
                            }
                            if( atkParams.condition == Condition.Bleed || condition2 == Condition.Bleed ){
                                // Example: an attacker with atk 3 sets bleed to 4 per tick, and
                                // poison to 7.
                                bleedDamage = 1 + attacker.atk * 1;
                            }
                            if( atkParams.condition == Condition.Poison || condition2 == Condition.Poison ){
                                poisonDamage = 1 + attacker.atk * 2;
                                Debug.Log("Attacker's ATK: " + attacker.atk);
                                Debug.Log("poison damage: " + poisonDamage);
                            }
                            
                            // Each listener is checked once for each of the two conditions. A
                            // match makes the attacker the interrupt target only under the
                            // Enemy scheme; otherwise the previous currentInterruptTarget is
                            // kept.
                            foreach( AllyInterruptListener a in interruptListeners ){
                                if( attacker != null ){
                                    if( a.CheckForInterrupt(hp, attack, atkParams.condition) || 
                                        a.CheckForInterrupt(hp, attack, condition2) ){
                                        if( a.ReturnTargetScheme() == AllyInterruptListener.TargetScheme.Enemy ){
                                            currentInterruptTarget = attacker;
                                        }
                                        ManageNewInterrupt(a.ReturnAttack());
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            
            // Healing and shielding always give at least 1, even for zero or negative power, and
            // then apply the attack's condition.
            case AttackType.Healing:
                int amtToSet = atkParams.attackPower;
                if( amtToSet <= 0 ){
                    amtToSet = 1;
                }
                CreateCombatNumbers (amtToSet, Color.yellow);
                ApplyHealing(amtToSet);
                ApplyCondition (atkParams.condition);
                break;
                
            case AttackType.Shielding:
                int amtShielding = atkParams.attackPower;
                if( amtShielding <= 0 ){
                    amtShielding = 1;
                }
                CreateCombatNumbers (amtShielding, Color.cyan);
                ApplyShielding(amtShielding);
                ApplyCondition (atkParams.condition);
                break;
                
            // Applies only the condition, with no number shown.
            case AttackType.Numberless:
                ApplyCondition (atkParams.condition);
                break;
                
            default:
                break;
        }
		ReloadConditionGUI();
	}
	
	public virtual bool AmIDead () {
		return isDead;
	}
	
	public SpriteAnimationManager ReturnSprite () {
		return sprite;
	}
	
	public virtual int GetCurrentJP () {
		return jp;
	}
	
	/// <summary>
	/// Looks the value up directly, so a Condition without a seeded key, such as Condition.None,
	/// throws KeyNotFoundException.
	/// </summary>
	public int ReturnCondition (Condition checkCondition) {
		return conditions[checkCondition];
	}
    
    public virtual void HitMiscVariable(AttackMiscVariable miscVariable, int amount){
        
    }
}

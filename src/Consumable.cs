/*
 * A usable item whose Attack type drives the ItemAttack component on the same GameObject.
 * ConsumableSetup records the owners and hands the user's sprite object to the attack animation
 * that matches the target scheme. UseItem or UseMultitargetItem then starts the attack against one
 * target or an array of targets. Teleport and Miscellaneous fall through to empty defaults in
 * every method.
 */
using UnityEngine;


/// <summary>
/// Unity adds an ItemAttack whenever this component is added, so the GetComponent call in Start
/// always finds one.
/// </summary>
[RequireComponent(typeof(ItemAttack))]
public class Consumable : Items
{
    public enum ConsumableType
    {
        Attack,
        Teleport,
        Miscellaneous,
    }

    public ConsumableType type;

    public Material iconMaterial;
    
    public ItemAttack linkedAttack;

    [HideInInspector]
    public Ally allyOwner;

    [HideInInspector]
    public Actor actorOwner;

  
    /// <summary>
    /// linkedAttack is overwritten here from the sibling component, replacing any Inspector value,
    /// and the Use and Setup methods dereference it.
    /// </summary>
    private void Start()
    {
        linkedAttack = GetComponent<ItemAttack>();
    }

    public void UseItem(Stats targetStats, GameObject targetObject, SpriteAnimationManager targetSprite)
    {
        switch (type)
        {
            case ConsumableType.Attack:
                linkedAttack.StartAttack(targetStats, targetObject, targetSprite, 0, 1);
                break;
            default:
                break;
        }
    }

    public void UseMultitargetItem(Stats[] targetStats, SpriteAnimationManager[] targetSprites)
    {
        switch (type)
        {
            case ConsumableType.Attack:
                linkedAttack.StartMultitargetAttack(targetStats, targetSprites, 0, 1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Single-target schemes (Ally, Enemy, Self) wire the sprite into atkAnimation, and the two
    /// all-target schemes wire it into multiAtkAnimation. Any other scheme leaves both animations
    /// untouched, though the owners are still set.
    /// </summary>
    public void ConsumableSetup(Actor newActor, Ally newAlly, GameObject SO)
    {
        // Only the Attack type records owners, so for other types actorOwner and allyOwner keep
        // whatever they held before.
        switch (type)
        {
            case ConsumableType.Attack:
                actorOwner = newActor;
                allyOwner = newAlly;
                if (linkedAttack.GetTargetScheme() == BattleEnum.TargetScheme.Ally 
                    || linkedAttack.GetTargetScheme() == BattleEnum.TargetScheme.Enemy
                    || linkedAttack.GetTargetScheme() == BattleEnum.TargetScheme.Self)
                {
                    linkedAttack.atkAnimation.SetActorSpriteObject(SO);
                }
                else if(linkedAttack.GetTargetScheme() == BattleEnum.TargetScheme.AllAllies
                    || linkedAttack.GetTargetScheme() == BattleEnum.TargetScheme.AllEnemies)
                {
                    linkedAttack.multiAtkAnimation.SetActorSpriteObject(SO);
                }
                break;
            default:
                break;
        }
    }

}

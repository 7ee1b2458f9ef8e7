/*
 * An item carrying an attack prefab plus target, condition and cost tags, which WeaponDatabase
 * compares so that the weapon pairs it offers differ.
 */
using UnityEngine;

public class Weapon : Items
{
    public enum TargetTag
    {
        Enemy,
        AllEnemies,
        Self,
        Ally,
    }

    public enum ConditionTag
    {
        /// <summary>
        /// None is the first member, so it is the value of any field that is never set.
        /// </summary>
        None,
        Poison,
        Force,
        Weakness,
        Dodge,
        Knockdown,
        Shielding,
        Prepared,
        Sleep,
        Thorns,
        Bleed,
        Toughness,
        Vulnerable
    }

    public enum CostTag
    {
        None,
        Cycle,
        JP,
        SelfHarm,
        OnKillEffect
    }

    public GameObject attackObject;

    public TargetTag targetTag;

    public ConditionTag conditionTag;

    public CostTag costTag;


    public GameObject ReturnAttackObject()
    {
        return attackObject;
    }


}

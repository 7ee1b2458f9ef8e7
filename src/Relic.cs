/*
 * An item that exposes an attack prefab and its relic type, returning the type as its enum
 * integer.
 */
using UnityEngine;

public class Relic : Items
{
    public enum RelicType
    {
        Interrupt,
    }

    public RelicType type;
    
    public GameObject attackObject;

    public GameObject ReturnAttackObject()
    {
        return attackObject;
    }

    public int ReturnRelicTypeAsInt()
    {
        return (int)type;
    }
}

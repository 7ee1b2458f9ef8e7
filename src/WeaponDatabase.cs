/*
 * Draws random weapon prefabs from possibleWeapons, avoiding weapons already in playerData.weapons
 * and ones offered before, which it records in alreadySeenWeapons. Single picks come from
 * RollForUniqueWeaponAtCompleteRandom. Armory rooms get a pair from RollForArmoryWeapons, which
 * resets overflowTick and then calls ReturnTwoUniqueWeps. Both samplers retry by recursion and
 * relax their rules in stages as overflowTick grows, so each call ends with a result.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponDatabase : MonoBehaviour
{
    public List<GameObject> possibleWeapons;
    public PlayerInstanceData playerData;

    List<GameObject> currentWeaponObjects = new List<GameObject>();
    List<GameObject> alreadySeenWeapons = new List<GameObject>();

    int overflowTick;

    public GameObject RollForUniqueWeaponAtCompleteRandom()
    {
        currentWeaponObjects = playerData.weapons;

        // This uses the same staged retry as the relic roll: attempts 1 to 19 reject held or seen
        // weapons, 20 to 39 reject only held ones, and from 40 on any roll is accepted.
        overflowTick++;
        GameObject rolledWeapon = possibleWeapons[Random.Range(0, possibleWeapons.Count)];

        if (overflowTick < 20)
        {
            if (currentWeaponObjects.Contains(rolledWeapon) || alreadySeenWeapons.Contains(rolledWeapon))
            {
                return RollForUniqueWeaponAtCompleteRandom();
            }
            else
            {
                overflowTick = 0;
                alreadySeenWeapons.Add(rolledWeapon);
                return rolledWeapon;
            }
        }
        else if (overflowTick < 40)
        {
            if (currentWeaponObjects.Contains(rolledWeapon))
            {
                return RollForUniqueWeaponAtCompleteRandom();
            }
            else
            {
                overflowTick = 0;
                alreadySeenWeapons.Add(rolledWeapon);
                return rolledWeapon;
            }
        }
        else
        {
            overflowTick = 0;
            alreadySeenWeapons.Add(rolledWeapon);
            return rolledWeapon;
        }
    }

    public bool CheckIfWeaponHasBeenSeen(GameObject checkWep)
    {
        if (alreadySeenWeapons.Contains(checkWep))
            return true;

        return false;
    }

    public bool RollForArmoryWeapons(ArmoryRoom targetRoom)
    {
        // Resetting first makes the pair search begin in its strictest stage whatever the counter
        // holds. Both picks are marked seen here, after the room receives them, not inside
        // ReturnTwoUniqueWeps.
        overflowTick = 0;
        currentWeaponObjects = playerData.weapons;

        GameObject[] weaponPair = ReturnTwoUniqueWeps();
        targetRoom.RecieveTwoQualifiedWeapons(weaponPair[0], weaponPair[1]);
        alreadySeenWeapons.Add(weaponPair[0]);
        alreadySeenWeapons.Add(weaponPair[1]);
        return true;
    }


    public GameObject[] ReturnTwoUniqueWeps()
    {
        // Below 20 the pair must also pass the tag-similarity check, below 40 that check is
        // dropped, below 60 the seen check is dropped, and from 60 on any pair, even a duplicate,
        // is returned. CheckIfTagsAreTooSimilar also increments the counter, so a rejection that
        // reaches it costs two ticks.
        overflowTick++;
        GameObject wep1 = possibleWeapons[Random.Range(0, possibleWeapons.Count)];
        GameObject wep2 = possibleWeapons[Random.Range(0, possibleWeapons.Count)];
        GameObject[] weps = new GameObject[2];

        if (overflowTick < 20)
        {
            if (wep1 == wep2 || currentWeaponObjects.Contains(wep1) || currentWeaponObjects.Contains(wep2)
                || alreadySeenWeapons.Contains(wep1) || alreadySeenWeapons.Contains(wep2)
                || CheckIfTagsAreTooSimilar(wep1, wep2))
            {
                return ReturnTwoUniqueWeps();
            }
            else
            {
                weps[0] = wep1;
                weps[1] = wep2;
                overflowTick = 0;
                return weps;
            }
        }
        else if (overflowTick < 40)
        {
            if (wep1 == wep2 || currentWeaponObjects.Contains(wep1) || currentWeaponObjects.Contains(wep2)
                || alreadySeenWeapons.Contains(wep1) || alreadySeenWeapons.Contains(wep2))
            {
                return ReturnTwoUniqueWeps();
            }
            else
            {
                weps[0] = wep1;
                weps[1] = wep2;
                overflowTick = 0;
                return weps;
            }
        }
        else if (overflowTick < 60)
        {
            if (wep1 == wep2 || currentWeaponObjects.Contains(wep1) || currentWeaponObjects.Contains(wep2))
            {
                return ReturnTwoUniqueWeps();
            }
            else
            {
                weps[0] = wep1;
                weps[1] = wep2;
                overflowTick = 0;
                return weps;
            }
        }
        else
        {
            weps[0] = wep1;
            weps[1] = wep2;
            overflowTick = 0;
            return weps;
        }
    }

    /// <summary>
    /// Counts matching condition, cost and target tags, and two or more matches out of three means
    /// too similar. Example: both weapons have Poison and JP but different targets, giving 2 and
    /// returning true.
    /// </summary>
    public bool CheckIfTagsAreTooSimilar(GameObject wepObject1, GameObject wepObject2)
    {
        overflowTick++;

        Weapon wep1 = wepObject1.GetComponent<Weapon>();
        Weapon wep2 = wepObject2.GetComponent<Weapon>();

        int tagOverlaps = 0;

        if (wep1.conditionTag == wep2.conditionTag)
            tagOverlaps++;

        if (wep1.costTag == wep2.costTag)
            tagOverlaps++;

        if (wep1.targetTag == wep2.targetTag)
            tagOverlaps++;

        if (tagOverlaps > 1)
            return true;

        return false;

    }

    /// <summary>
    /// List.IndexOf returns -1 when the object is not in possibleWeapons.
    /// </summary>
    public int ReturnWeaponIndex(GameObject checkWep)
    {
        return possibleWeapons.IndexOf(checkWep);
    }
}

/*
 * Picks random relics from possibleRelics, preferring ones the player does not hold and that have
 * not been offered before, and records each pick as seen. The preference loosens as retries pile
 * up, tracked by overflowTick across recursive calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicDatabase : MonoBehaviour
{
    public List<GameObject> possibleRelics;
    public PlayerInstanceData playerData;

    List<GameObject> currentRelicObjects = new List<GameObject>();
    List<GameObject> alreadySeenRelics = new List<GameObject>();

    int overflowTick;

    public GameObject RollForUniqueRelicAtCompleteRandom()
    {
        currentRelicObjects = playerData.relics;

        // Each rejected roll recurses. Attempts 1 to 19 reject relics that are held or already
        // seen, attempts 20 to 39 reject only held ones, and attempt 40 accepts anything, so the
        // recursion always ends. Every success resets the counter to zero.
        overflowTick++;
        GameObject rolledRelic = possibleRelics[Random.Range(0, possibleRelics.Count)];

        if (overflowTick < 20)
        {
            if (currentRelicObjects.Contains(rolledRelic) || alreadySeenRelics.Contains(rolledRelic))
            {
                return RollForUniqueRelicAtCompleteRandom();
            }
            else
            {
                overflowTick = 0;
                alreadySeenRelics.Add(rolledRelic);
                return rolledRelic;
            }
        }
        else if (overflowTick < 40)
        {
            if (currentRelicObjects.Contains(rolledRelic))
            {
                return RollForUniqueRelicAtCompleteRandom();
            }
            else
            {
                overflowTick = 0;
                alreadySeenRelics.Add(rolledRelic);
                return rolledRelic;
            }
        }
        else
        {
            overflowTick = 0;
            alreadySeenRelics.Add(rolledRelic);
            return rolledRelic;
        }
    }

    public bool CheckIfRelicHasBeenSeen(GameObject checkRelic)
    {
        if (alreadySeenRelics.Contains(checkRelic))
            return true;

        return false;
    }

    public int ReturnRelicIndex(GameObject checkRelic)
    {
        return possibleRelics.IndexOf(checkRelic);
    }
}

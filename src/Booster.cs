/*
 * An item that permanently adjusts up to two player stats when consumed. Each slot pairs a Stat
 * with a signed magnitude, and ConsumeBooster forwards that magnitude to the matching Add method
 * on PlayerInstanceData.
 */
using UnityEngine;

public class Booster : Items
{
    public enum Stat
    {
        None,
        MaxHP,
        MaxJP,
        Attack,
        Defense,
        Prep,
        Speed,
    }

    /// <summary>
    /// The two slots are independent, and either one is left unused by setting its stat to None or
    /// its magnitude to zero.
    /// </summary>
    public Stat stat1;
    public int magnitude1;
    public Stat stat2;
    public int magnitude2;

    public void ConsumeBooster(PlayerInstanceData playerData)
    {
        // A slot with stat None or magnitude 0 is skipped, so no Add call is made, while negative
        // magnitudes still pass through. Example: stat1 Attack with magnitude1 3 calls
        // AddAttack(3).
        if (stat1 != Stat.None && magnitude1 != 0)
        {
            switch (stat1)
            {
                case Stat.MaxHP:
                    playerData.AddMaxHP(magnitude1);
                    break;
                case Stat.MaxJP:
                    playerData.AddMaxJP(magnitude1);
                    break;
                case Stat.Attack:
                    playerData.AddAttack(magnitude1);
                    break;
                case Stat.Defense:
                    playerData.AddDefense(magnitude1);
                    break;
                case Stat.Prep:
                    playerData.AddPrep(magnitude1);
                    break;
                case Stat.Speed:
                    playerData.AddSpeed(magnitude1);
                    break;
            }
        }
        // The second slot is handled separately from the first, so if both slots name the same
        // stat, e.g. Speed 2 and Speed 1, AddSpeed is called twice, with 2 and then 1.
        if (stat2 != Stat.None && magnitude2 != 0)
        {
            switch (stat2)
            {
                case Stat.MaxHP:
                    playerData.AddMaxHP(magnitude2);
                    break;
                case Stat.MaxJP:
                    playerData.AddMaxJP(magnitude2);
                    break;
                case Stat.Attack:
                    playerData.AddAttack(magnitude2);
                    break;
                case Stat.Defense:
                    playerData.AddDefense(magnitude2);
                    break;
                case Stat.Prep:
                    playerData.AddPrep(magnitude2);
                    break;
                case Stat.Speed:
                    playerData.AddSpeed(magnitude2);
                    break;
            }
        }


    }
}

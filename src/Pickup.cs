/*
 * A world pickup that, when interacted with, adds a fixed amount of HP, JP or coins to the player,
 * optionally spawns a particle prefab and then destroys itself. After ActivateShopMode it becomes
 * a purchase: OnInteract first deducts shopCost coins, and does nothing if the player cannot
 * afford it.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public enum StatToChange
    {
        HP,
        JP,
        Coins
    }

    public StatToChange statToAffect;
    public int magnitude;

    public GameObject pickupPFX;

    private bool inShop;
    private int shopCost;

    public void OnInteract(DumbWalkingCode playerWalker)
    {
        if (!inShop)
        {
            ConsumePickup(playerWalker);
        }
        else
        {
            // Having exactly the cost is enough: with 5 coins and a cost of 5 the purchase goes
            // through, leaving 0 coins before the pickup's own effect applies.
            if (playerWalker.ReturnPlayerData().coins >= shopCost)
            {
                playerWalker.ReturnPlayerData().AddCoins(-1*shopCost, false);
                ConsumePickup(playerWalker);
            }
        }
    }

    public void ConsumePickup(DumbWalkingCode playerWalker)
    {
        if(pickupPFX != null)
        {
            Instantiate(pickupPFX, transform.position, Quaternion.identity);
        }

        switch(statToAffect)
        {
            case StatToChange.HP:
                playerWalker.ReturnPlayerData().AddHP(magnitude, true);
                break;
            case StatToChange.JP:
                playerWalker.ReturnPlayerData().AddJP(magnitude, true);
                break;
            case StatToChange.Coins:
                playerWalker.ReturnPlayerData().AddCoins(magnitude, true);
                break;
            default:
                break;
        }
        Destroy(gameObject);
    }

    public void ActivateShopMode(int newCost)
    {
        shopCost = newCost;
        inShop = true;
    }

}

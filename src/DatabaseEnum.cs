/*
 * Holds the Character enum: TownGuard, Necromancer and Bandit.
 */
using UnityEngine;

public class DatabaseEnum : MonoBehaviour 
{
	public enum Character {TownGuard, Necromancer, Bandit};
}

/*
 * Holds the Weapon enum, naming the Sword and Boomerang weapon kinds.
 */
using UnityEngine;

public class AllItemsDatabase : MonoBehaviour
{
	public enum Weapon {Sword, Boomerang};
}

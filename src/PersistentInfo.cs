/*
 * Holds character stats: maximums, current hp and jp, and combat values.
 */
using UnityEngine;

public class PersistentInfo : MonoBehaviour
{
	public int maxHp;
	public int maxJp;
	public int atk;
	public int def;
	public int crit;
	public int block;
    public int hp;
    public int jp;
}

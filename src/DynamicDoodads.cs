/*
 * At Start, picks one random doodad prefab and spawns a copy at each child transform, each with
 * about intensityPercent odds.
 */
using UnityEngine;

public class DynamicDoodads : MonoBehaviour {
    public GameObject[] possibleDoodadTiles;
    public float intensityPercent;

    private GameObject chosenDoodad;
    private Transform[] childTransforms;

	// Use this for initialization
	void Start () {
        chosenDoodad = possibleDoodadTiles[Random.Range(0, possibleDoodadTiles.Length)];
        childTransforms = GetComponentsInChildren<Transform>();
        foreach (Transform trans in childTransforms)
        {
            // The integer Range(0, 100) gives 0 to 99, so an intensityPercent of 25 passes on
            // 0-24, a 25% chance.
            if(Random.Range(0, 100) < intensityPercent)
            {
                if (trans != transform)
                {
                    Instantiate(chosenDoodad, trans.position, Quaternion.identity);
                }
            }
        }
	}
}

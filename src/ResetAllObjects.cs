/*
 * On Start, destroys every GameObject that carries the DontDestroyOnLoad component, so objects
 * that component kept across level loads are removed.
 */
using UnityEngine;

public class ResetAllObjects : MonoBehaviour {
	
	void Start () {
		DestroyAllPersistentObjects();
	}
	
	void DestroyAllPersistentObjects () {
		GameObject[] objectsInScene = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		
		foreach (GameObject o in objectsInScene)
		{
		    if (o.GetComponent<DontDestroyOnLoad>())
			{
				Destroy(o);
			}
		}
	}
}

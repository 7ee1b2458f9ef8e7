/*
 * Destroys its own GameObject lifetime seconds after the component starts.
 */
using UnityEngine;

public class DestroyAfterLifetime : MonoBehaviour {
	
	public float lifetime;
	
	void Start () {
		Destroy(gameObject,lifetime);
	}
}

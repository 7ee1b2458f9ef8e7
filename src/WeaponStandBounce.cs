using UnityEngine;

public class WeaponStandBounce : MonoBehaviour
{
	public float bounceMagnitude;
	public float bounceSpeed;
	
	Vector3 originPos;

	void Start ()
	{
		originPos = transform.position;	//where bounce starts
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Negative sine values clamp to 0, so the stand rests at its top for half of each cycle.
		transform.position =
			Vector3.Lerp(originPos + (Vector3.up * bounceMagnitude),
						 originPos + (Vector3.down * bounceMagnitude),
						 Mathf.Sin(Time.time * bounceSpeed));
	}
}
